/*
 * Holds an Inspector-assigned coin Image for other components to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinCanvas : MonoBehaviour {

    public Image Coin;
}
