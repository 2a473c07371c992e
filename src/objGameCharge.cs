/*
 * Draws the bullet recharge gauges and adds bullets over time. Each Update fills the slots up to
 * the current bullet count and grows the next slot with charge progress. When chargeTime passes it
 * adds one bullet through dataSystem.setBullet; slots beyond the next one stay empty.
 */
using UnityEngine;

public class objGameCharge : MonoBehaviour {
    private float chargeTime;
    private float idleTime;
    private Transform[] objBullet;
    private float gaugeLength = 6.5F;

	void Start () {
        setBullet();
        setChargeTime();
	}

	void Update () {
        if (dataSystem.getStatus()) {
            if (dataSystem.getBulletChargeCount() >= dataSystem.getBullet()) {
                for (int i = 1; i <= dataSystem.getBulletChargeCount(); i++) {
                    if (dataSystem.getBullet() >= i) {
                        objBullet[i-1].localScale = new Vector3(1F, this.gaugeLength, 1F);
                    } else if (dataSystem.getBullet() + 1 == i) {
                        if (Time.time >= chargeTime) {
                            dataSystem.setBullet(1);
                            setChargeTime();
                        } else {
                            // Fill is the elapsed share of the charge time times gaugeLength: a 4
                            // s charge with 1 s left gives 3/4 of 6.5, or 4.875.
                            objBullet[i-1].localScale = new Vector3(1F, ((dataSystem.getBulletChargeTime() - (chargeTime - Time.time)) / dataSystem.getBulletChargeTime()) * gaugeLength, 1F);
                        }
                    } else {
                        objBullet[i-1].localScale = new Vector3(1F, 0F, 1F);
                    }
                }
            }
            // The remaining time is saved on every running frame, so while status is false
            // chargeTime is pushed forward and the charge pauses.
            this.idleTime = chargeTime - Time.time;
            if (dataSystem.getBulletChargeCount() == dataSystem.getBullet()) {
                // While every bullet is loaded the timer keeps restarting, so a new charge takes
                // the full time after a shot.
                setChargeTime();
            }
        } else {
            chargeTime = Time.time + this.idleTime;
        }
	}

    private void setBullet() {
        this.objBullet = new Transform[dataSystem.getBulletChargeCount()];
        for (int i=1;i<=dataSystem.getBulletChargeCount();i++){
            transform.FindChild("Bullet_" + i).GetComponent<UISprite>().spriteName = "bullet_on";
            objBullet[i-1] = transform.FindChild("Bullet_" + i + "/Gauge");
        }
    }

    private void setChargeTime() {
        this.chargeTime = dataSystem.getBulletChargeTime() + Time.time;
    }
}
