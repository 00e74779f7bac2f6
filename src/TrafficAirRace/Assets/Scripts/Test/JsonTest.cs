using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
public class JsonTest : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        var kek = new JetUpgrades(1, 2, 3);
        var lol = new JetUpgrades(0, 1, 0);
        Dictionary<Jets, JetUpgrades> dict = new Dictionary<Jets, JetUpgrades>();
        dict.Add(Jets.F_16, kek);
        dict.Add(Jets.F_22, lol);

        string json = JsonConvert.SerializeObject(dict);
        dict = JsonConvert.DeserializeObject<Dictionary<Jets, JetUpgrades>>(json);
        var mda = dict[Jets.F_16].speedLevel;
        Debug.Log(mda);
    }
}
