/*
 * While its parent enemy is alerted, any entering collider tagged Enemy gets alerted too.
 */
using UnityEngine;

public class Detector : MonoBehaviour {
	public Basic_AI enemy;
	
	void Awake(){
		enemy = GetComponentInParent<Basic_AI>();
	}

	void OnTriggerEnter(Collider col){
		if(enemy.isAlerted && col.gameObject.tag=="Enemy"){
			col.GetComponent<Basic_AI>().SetEnemyAlertStatus(true);
		}
	}

}
