/*
 * Relays its private SkillChangeView call to the linked ReadyWin, which shows the bought ability.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SkillChange : MonoBehaviour {
	public ReadyWin mReadyWin;

	void Start () {
		
	}
	
	void Update () {
		
	}
	private void SkillChangeView(){
		mReadyWin.SkillChangeView();
	}
}
