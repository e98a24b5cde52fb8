// Stand-in for the in-app purchase handler: the store always answers unpaid and nothing is granted.
using UnityEngine;

public class PurchaseHandler : MonoBehaviour
{
    public void Purchase(string item) => Debug.Log("PurchaseHandler: the store refused " + item + ", unpaid");
}
