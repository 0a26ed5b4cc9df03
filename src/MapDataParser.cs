/*
 * Reads a JSON array of maps, each with name, description, recommended weapon and an exp, dollar
 * and gold reward, into a list through Json.NET.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class MapDataParser
{
    public class Map
    {
        public string mapName;
        public string mapDesc;
        public string recommendWeapon;
        public Reward reward;
    }

    public class Reward
    {
        public int exp;
        public int dollar;
        public int gold;
    }

    public static List<Map> Parse(string json)
    {
        return JsonConvert.DeserializeObject<List<Map>>(json);
    }
}
