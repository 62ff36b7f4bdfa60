// A plain stand-in for the Pangle ad SDK's Example component, which loads and shows a rewarded video; ads are not
// rebuilt. There is no network: a loaded ad is ready at once, and showing it grants the reward as the finished video would.
using UnityEngine;

public class Example : MonoBehaviour
{
    bool loaded;

    public void LoadRewardAd()
    {
        loaded = true;
    }

    public void ShowRewardAd()
    {
        if (!loaded)
            return;
        loaded = false;
        MoveController.instance.OpenTOAI();
    }
}
