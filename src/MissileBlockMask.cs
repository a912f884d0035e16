/*
 * Destroys its GameObject when its timer runs out. SetTime adds time, and with none added the
 * first Update destroys it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MissileBlockMask : MonoBehaviour {

    private float timing;

    void Start() {
    }

    void Update() {
        timing -= Time.deltaTime;
        if (timing <= 0) {
            Destroy(gameObject);
        }
    }

    public void SetTime(float _time) {
        timing += _time;
    }
}
