/*
 * A training card that, when clicked, hands itself to the assigned TrainingGames as the current
 * item.
 */
using System;
using UnityEngine;
using constants;
using core;

public class TrainingItem : MonoBehaviour {
    
	public TrainingGames trainingGame;
	public String name;
	public String animationName;

	
	void Update () {
	
	}
	
	void Start () {
	
	}
	
	public void TrainingCardsClick() {

        trainingGame.InitCurrontTrainingItem(this);

    }
}
