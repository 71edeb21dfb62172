using UnityEngine;
using UnityEngine.UI;

/// <summary>The seat base with Bai Cao's extras: the points text and the second and third face-down cards.</summary>
public abstract class BaiCaoBasePlayer : TLMNBasePlayer
{
    [SerializeField]
    protected Text txtPoint;
    [SerializeField]
    protected GameObject sampleCard1;
    [SerializeField]
    protected GameObject sampleCard2;
}
