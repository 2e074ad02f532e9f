/*
 * Counts calls to SetTry and, on every ShowEachTry-th call, schedules an interstitial ad one
 * second later and returns true.
 */
using UnityEngine;
using UnityEngine.UI;

public class bl_AdManager : MonoBehaviour
{
    private int CurrentTrys = 0;
    public int ShowEachTry = 2;

    public bool SetTry()
    {
        // With ShowEachTry 2 the counter alternates 1, 0, so an ad is scheduled on every second
        // call.
        CurrentTrys = (CurrentTrys + 1) % ShowEachTry;
        if(CurrentTrys <= 0)
        {
            bl_Invoker.InvokeDelayed(this.ShowAd, 1f);
            return true;
        }
        else return false;
    }

    private void ShowAd()
    {
        TORREREN_AppHelper.Instance.ShowInterAds();
    }
}
