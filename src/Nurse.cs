/*
 * Shows a count of nurse objects and plays their animation one nurse at a time. index lists the
 * nurses busy animating; PlayAnimation starts the lowest free one, and a timer of the clip length
 * frees an entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class Nurse : MonoBehaviour {

	public static Nurse current;
	public static int count;
	public GameObject[] nurse;

	private List<int> index;

	void Awake () {
		current = this;
		index = new List<int>();
		// A count of 0 is treated as 1, and a count set before this instance existed is applied
		// here.
		SetCount(count == 0? 1 : count);
	}

	public static void SetCount(int count){
		Nurse.count = count;

		if(!current){
			return;
		}

		for (int i = 0; i < current.nurse.Length; i++) {
			if(i < count){
				current.nurse[i].SetActive(true);
				// Nurses are spaced 2 units apart and centred on 0; with count 3 they sit at -2, 0
				// and 2.
				current.nurse[i].transform.localPosition = new Vector3(-count + 1 + i * 2, 0, 0);
			}else{
				current.nurse[i].SetActive(false);
			}
		}
	}

	public static void PlayAnimation(){
		if(current.index.Count == count){
			return;
		}

		bool flag;
		for (int i = 0; i < count; i++) {
			flag = true;

			foreach (int ind in current.index) {
				if(i == ind){
					flag = false;
					break;
				}
			}

			if(flag){
				current.index.Add(i);
				Animator ani = current.nurse[i].GetComponentInChildren<Animator>();
				ani.SetTrigger("Play");
				Timer.Play(current.nurse[i], ani.GetCurrentAnimatorStateInfo(0).length, false, null, 
				           ()=>{
					// This removes the oldest entry in index, not necessarily the nurse that
					// started this timer.
					current.index.RemoveAt(0);
				});
				return;
			}
		}
	}
}
