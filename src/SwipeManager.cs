using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the current level's drag count and shows it.
/// </summary>
public class SwipeManager : MonoBehaviour
{
    public Text txtSwipeAmount;
    public int swipeAmount;

    public void UpdateSwipeAmount(int amount)
    {
        swipeAmount = amount;
        txtSwipeAmount.text = string.Empty + amount;
    }
}
