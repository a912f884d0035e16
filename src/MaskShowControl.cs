/*
 * Counts a float timer down each frame from an integer lifetime and destroys its GameObject at
 * zero. The lifetime comes from the inspector, from SetTime, or from a WarningNotify's self or
 * others mask time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MaskShowControl : MonoBehaviour {

    public int aliveTime;
    private float timing;

    void Start() {
        timing = aliveTime;
    }

    void Update() {
        timing -= Time.deltaTime;
        if (timing <= 0) {
            Destroy(gameObject);
        }
    }

    public void ResetTime() {
        timing = aliveTime;
    }

    public void SetTime(float _time) {
        timing = _time;
        aliveTime = (int)_time;
    }

    internal void SetParm(WarningNotify p) {
        aliveTime = p.maskTimeSelf;
        timing = aliveTime;
    }

    internal void SetParmNotMe(WarningNotify p) {
        aliveTime = p.maskTimeOthers;
        timing = aliveTime;
    }

}
