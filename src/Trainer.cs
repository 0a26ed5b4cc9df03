/*
 * Runs the shooting-training round. Start turns on the infinite-ammo and no-reload boosts,
 * collects the spawn points into a pool, schedules the first Spawn and registers handlers for
 * targets being hit and dropping down. Spawn takes a random free point, raises a random target for
 * 3 to 5 s and reschedules itself with an interval that shrinks as play time grows. Hitting a
 * civilian, or letting three non-civilian targets drop unhit, fails the round, which pays dollars
 * for the targets shot and loads the Menu scene after 3 s.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Trainer : MonoBehaviour
{
    public Transform spawnPoints;
    /// <summary>
    /// Pool of free spawn points; a point leaves it while a target stands there and returns 1 s
    /// after that target drops.
    /// </summary>
    private List<Transform> listNubs = new List<Transform>();
    private int dummyShoted = 0;
    private float elapsedTime;
    private int remainTrainingLife = 3;
    /// <summary>
    /// Base spawn interval for each 10 s of play, from 5 s down to 0.8 s.
    /// </summary>
    private List<float> spawnSpeeds = new List<float>() { 5f, 4f, 3.5f, 3f, 2.7f, 2.5f, 2.2f, 1f, 0.8f };
    private bool stopSpawn;
    private bool missionFailed;

    void Start()
    {
        SoundPlayer.Ins.TransitionToMusic(Constants.ZCSound.MainTheme2.ToString(), 2f);
        Boosts.Ins.isInfinitedBullet = true;
        Boosts.Ins.isNoReload = true;
        foreach (Transform item in spawnPoints)
        {
            listNubs.Add(item);
        }
        Invoke("Spawn", 1f);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBiaGetHit.ToString(), _bia =>
        {
            Bia bia = _bia as Bia;
            if (bia.IsCivilian())
            {
                stopSpawn = true;
                MissionFailed("Do not shoot cillivian !!!");
                SoundPlayer.Ins.playSound(Constants.ZCSound.FemaleCilivianGetHit.ToString(), false);
            }
            else
            {
                // Each non-civilian hit adds to the count that sets the dollar reward.
                ++dummyShoted;
            }
        });


        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBiaShowedDown.ToString(), _bia =>
        {
            Bia bia = _bia as Bia;
            // A civilian dropping unhit costs nothing; only a missed non-civilian target costs a
            // life.
            if (!bia.IsHitted() && !bia.IsCivilian())
            {
                --remainTrainingLife;
                IngameHUD.Ins.OnPlayerGetHit();
                IngameHUD.Ins.SetTrainingLife(remainTrainingLife);
                // stopSpawn is not set on this path, so targets keep spawning until the Menu scene
                // loads.
                if (remainTrainingLife == 0)
                {
                    MissionFailed();
                }
            }
            Transform nub = bia.GetNub();

            // The point rejoins the pool only after 1 s, so no new target appears on it right
            // away.
            Invoker.invoke(() =>
            {
                listNubs.Add(nub);
            }, 1f);
            Destroy(bia.gameObject);
        });
    }

    private void MissionFailed(string addText = "")
    {
        // A round fails and pays once, however many failures follow within the 3 s.
        if (missionFailed)
        {
            return;
        }
        missionFailed = true;
        IngameHUD.Ins.ShowMissionFailed(addText);
        Invoker.invoke(() =>
        {
            MissionResultData.Ins.missionType = Constants.MissionType.ShootDummy;
            MissionResultData.Ins.dummyShoted = dummyShoted;
            // Payout is made in the delayed callback.
            PlayerSave.Ins.AddDollar(Configurator.Ins.GetRewardDollarForShotDummy(dummyShoted));
            PlayerSave.Ins.Save();
            SceneManager.LoadScene("Menu");
        }, 3f);
    }

    private void Spawn()
    {
        if (stopSpawn)
        {
            return;
        }
        // When every spawn point is busy, spawning tries again a second later.
        if (listNubs.Count == 0)
        {
            Invoke("Spawn", 1f);
            return;
        }
        // Integer Random.Range excludes its max, so biaType is 1 to 4, and type 2, one draw in
        // four, is the civilian.
        int biaType = UnityEngine.Random.Range(1, 5);
        int chooseLandmark = UnityEngine.Random.Range(0, listNubs.Count);
        Bia bia = (Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("Bia/bia" + biaType)) as GameObject).GetComponent<Bia>();
        Transform landMark = listNubs[chooseLandmark];
        bool isCivilian = false;
        if (biaType == 2)
        {
            isCivilian = true;
        }
        bia.SetParentNub(landMark);
        bia.transform.position = new Vector3(landMark.position.x, -6.64f, landMark.position.z);
        float showDuration = UnityEngine.Random.Range(3f, 5f);
        bia.SetShow(1, showDuration, isCivilian);
        listNubs.Remove(landMark);
        float randomOffsetPercent = UnityEngine.Random.Range(-0.1f, 0.1f);

        // For example, 34 s elapsed gives index 3 and a 3 s base, and an offset of 0.05 schedules
        // the next spawn 3.15 s later; past 80 s the index stays at 8, which is 0.8 s.
        int speedIndex = (int)(elapsedTime / 10);
        speedIndex = Mathf.Min(speedIndex,spawnSpeeds.Count - 1 );
        Invoke("Spawn", spawnSpeeds[speedIndex] + spawnSpeeds[speedIndex] * randomOffsetPercent);
        // Civilians spawn silently; other targets play one of four zombie sounds.
        if (isCivilian)
        {
            return;
        }
        int randomZombieSound = UnityEngine.Random.Range(1, 5);
        string soundName = "ZombieSpawn" + randomZombieSound;
        SoundPlayer.Ins.playSound(soundName, false);
    }

    private void Update()
    {
        // Accumulated time drives the spawn-speed index.
        elapsedTime += Time.deltaTime;
    }
}
