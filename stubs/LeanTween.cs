// A small replacement for the LeanTween library, not its code: only alpha(), which the scripts call.
using System;
using UnityEngine;
using UnityEngine.UI;

public class LeanTween
{
    // Fades the alpha of the Image on that object to `to` over `time` seconds, frame by frame.
    public static void alpha(RectTransform rectTrans, float to, float time)
    {
        var image = rectTrans.GetComponent<Image>();
        float from = image.color.a, elapsed = 0;
        Engine.Tweens.Add(() =>
        {
            elapsed += Time.deltaTime;
            float done = Math.Min(1, elapsed / time);
            image.color.a = from + (to - from) * done;
            return done >= 1;
        });
    }
}
