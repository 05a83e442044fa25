/*
 * Static alias and color; null and -1 mean not chosen yet.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    public PlayerData() { }
    public static string alias = null;
    public static int color = -1;
}
