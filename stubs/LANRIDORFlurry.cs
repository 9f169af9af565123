// Stand-in for the analytics wrapper: it prints each event instead of sending it.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    public static LANRIDORFlurry Instance;

    void Awake() { Instance = this; }

    public void pSetEventNameKeyVal(string name, string key, string value) { System.Console.WriteLine($"analytics: {name} {key}={value}"); }

    public void pSetEventKeyVal(string name, string value) { System.Console.WriteLine($"analytics: {name} {value}"); }
}
