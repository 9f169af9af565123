// Stand-in for the ad wrapper: no ad service is rebuilt, it prints where it would show an ad.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    public static GBNHZshow Instance;

    void Awake() { Instance = this; }

    public void Show(string placement) { System.Console.WriteLine("ad: " + placement); }
}
