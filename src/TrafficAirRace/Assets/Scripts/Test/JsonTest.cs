/*
 * Builds a dictionary of upgrade levels keyed by jet, round-trips it through Json.NET and logs the
 * F_16 speed level to check that the enum keys and JetUpgrades values survive serialization.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
public class JsonTest : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        var f16Upgrades = new JetUpgrades(1, 2, 3);
        var f22Upgrades = new JetUpgrades(0, 1, 0);
        Dictionary<Jets, JetUpgrades> dict = new Dictionary<Jets, JetUpgrades>();
        dict.Add(Jets.F_16, f16Upgrades);
        dict.Add(Jets.F_22, f22Upgrades);

        string json = JsonConvert.SerializeObject(dict);
        dict = JsonConvert.DeserializeObject<Dictionary<Jets, JetUpgrades>>(json);
        var speedLevel = dict[Jets.F_16].speedLevel;
        Debug.Log(speedLevel);
    }
}
