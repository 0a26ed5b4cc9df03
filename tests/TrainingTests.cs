/*
 * Plays training rounds by clicking Bia targets directly and stepping time with wait commands.
 * HitTargetsThenACivilian shoots every non-civilian target until a civilian appears after at least
 * two hits, then shoots the civilian. The tests check that a civilian hit fails the round and pays
 * 100 dollars per hit once, that escapes end the round, that a second round behaves the same, and
 * that spawning continues from a single spawn point.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class TrainingTests
{
    /// <summary>
    /// Collects every Bia component in the scene, shown or not.
    /// </summary>
    private static Bia[] Targets() => Object.FindObjectsOfType<Bia>();

    /// <summary>Hits every target that is not a civilian, then a civilian; returns the hits.</summary>
    private static int HitTargetsThenACivilian()
    {
        Tap("btnTraining");
        int hits = 0;
        // 1000 waits of 0.1 s cap the search at 100 seconds of game time before the test fails.
        for (int i = 0; i < 1000; i++)
        {
            Run("wait 0.1");
            foreach (Bia bia in Targets().Where(b => !b.IsCivilian()))
            {
                bia.OnPointerClick(null);
                hits++;
            }
            Bia civilian = Targets().FirstOrDefault(b => b.IsCivilian());
            // Requiring two hits first makes the payout check cover more than one hit.
            if (civilian != null && hits >= 2)
            {
                Tap(civilian.name);
                return hits;
            }
        }
        throw new Xunit.Sdk.XunitException("No civilian came up");
    }

    [Fact]
    public void HittingACivilianFailsAtOnceAndPaysForTheHitsOnce()
    {
        Start();
        int hits = HitTargetsThenACivilian();
        Shows("HUD/MissionFailed/Reason \"Do not shoot cillivian !!!\"");
        Run("wait 1");
        // A second hit event after the failure, on a leftover civilian or a new one, must not pay
        // again.
        Fire(Constants.ZCEvent.OnBiaGetHit, Targets().FirstOrDefault(b => b.IsCivilian()) ?? CivilianOf());
        Run("wait 3.5");
        // Payout is 100 dollars per hit, e.g. 3 hits take 5,000 to "5,300".
        Shows("Canvas/TopMenu/Dollar \"" + Utils.ToCommaSeparate(5000 + hits * 100) + "\"");
        Assert.Equal(5000 + hits * 100, PlayerSave.Load().dollar);
    }

    private static Bia CivilianOf()
    {
        Bia bia = new GameObject("bia2").AddComponent<Bia>();
        bia.SetShow(1, 5, true);
        return bia;
    }

    [Fact]
    public void ThreeEscapesFail()
    {
        Start();
        Tap("btnTraining");
        // Without shooting, targets escape until life reaches 0, up to 60 seconds.
        for (int i = 0; i < 600 && !Host.Screen().Contains("MissionFailed"); i++)
            Run("wait 0.1");
        Shows("HUD/Life \"0\"");
        Shows("HUD/MissionFailed/Reason \"\"");
        Run("wait 3.5");
        Shows("Canvas/Screens/WorldMapScene");
    }

    [Fact]
    public void ASecondRoundInTheSameRunWorksTheSame()
    {
        Start();
        int first = HitTargetsThenACivilian();
        Run("wait 3.5");
        int second = HitTargetsThenACivilian();
        Shows("HUD/MissionFailed/Reason \"Do not shoot cillivian !!!\"");
        Run("wait 3.5");
        Assert.Equal(5000 + (first + second) * 100, PlayerSave.Ins.dollar);
        // Each finished round adds one training milestone.
        Assert.Equal(2, PlayerSave.Ins.listTrainingMileStone.Count);
    }

    [Fact]
    public void SpawningResumesOnceABusySpawnPointIsFree()
    {
        Start();
        // Training is entered by its event and given one zero step, so the scene builds before the
        // spawn points are cut down.
        EventManager.fire(Constants.ZCEvent.UI_ToTraining.ToString());
        Engine.Step(0);
        Transform points = GameObject.Find("SpawnPoints").transform;
        // Detaching all children but the first leaves a single spawn point, which is busy while
        // its target is alive.
        while (points.childCount > 1)
            points.GetChild(1).SetParent(null);
        Dictionary<Bia, float> born = new Dictionary<Bia, float>();
        int lateSpawns = 0;
        for (float time = 0; time < 60; time += Host.FrameTime)
        {
            Engine.Step(Host.FrameTime);
            foreach (Bia bia in Targets())
            {
                // Records when each target is first seen. Any new target after 40 seconds shows
                // spawning has resumed.
                if (born.TryAdd(bia, time) && time > 40)
                    lateSpawns++;
                // Non-civilians are shot 2.5 seconds after they appear, which frees the point.
                // Civilians are left alone so the round does not fail.
                if (!bia.IsCivilian() && time - born[bia] > 2.5f)
                    bia.OnPointerClick(null);
            }
        }
        Assert.True(lateSpawns > 0);
    }
}
