/*
 * An opponent's Tien Len seat: while it plays its seat is marked, and from the deal on it shows its
 * face-down hand, which the dealt cards fly to.
 */
public class TLMNEnemyPlayer : BaiCaoEnemyPlayer
{
    public override void CountDownTime()
    {
        base.CountDownTime();
        focusPlayer.SetActive(true);
        controller.EnemyTurnPlaying();
    }

    public override void hideResult()
    {
        base.hideResult();
        sampleCard.SetActive(true);
    }

    public override void Reset()
    {
        base.Reset();
        resultImage.enabled = false;
    }
}
