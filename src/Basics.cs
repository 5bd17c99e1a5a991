/*
 * Starts two endless back-and-forth tweens on two cubes, one through the DOMove shortcut and one
 * through the generic getter and setter form of DOTween.To.
 */
using UnityEngine;

using DG.Tweening;

public class Basics : MonoBehaviour {

    public Transform cubeA;

    public Transform cubeB;

    void Start() {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        var tweenerA = cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        var tweenerB = DOTween.To(() => cubeB.position,
            x => cubeB.position = x,
            new Vector3(-2, 2, 0),
            1
        ).SetRelative().SetLoops(-1, LoopType.Yoyo);

    }
}
