/*
 * Exposes a CashBatch and a DOTween Tween as public fields.
 */
using UnityEngine;
using DG.Tweening;

public class MoneyAdapter : MonoBehaviour {
    public CashBatch batch;
    public Tween loopTween;
}
