/*
 * Builds a DOTween sequence that rises and rotates together, then squashes. A relative X move
 * spanning the whole sequence is inserted at time zero, and the sequence plays four times, yoyo.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Sequences : MonoBehaviour {

    public Transform target;

    void Start() {
        var sequence = DOTween.Sequence();

        sequence.Append(target.DOMoveY(2, 1));
        sequence.Join(target.DORotate(new Vector3(0, 135, 0), 1, RotateMode.Fast));
        sequence.Append(target.DOScaleY(0.2f, 1));
        sequence.Insert(0, target.DOMoveX(4, sequence.Duration(true)).SetRelative());

        sequence.SetLoops(4, LoopType.Yoyo);

    }
}
