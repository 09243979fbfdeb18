/*
 * Drives a boss that alternates between moving to random points and pausing, and keeps a ring of
 * satellites around it. Move switches on currentStatus: Move heads toward movePosition and Stop
 * waits, and both use processUntilTime as their shared deadline. Every frame also tries to spawn a
 * satellite. Satellites are registered through IncOrDecCurrentOnSateliteCount, which respaces
 * their angles evenly, and they call it with -1 when killed. On its first death it tells
 * LevelManager to continue, and tells GameManager too when isBoss is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss1Control : Enemy
{
	private Vector3 movePosition;
	private Boss.STATUS currentStatus;
	private float processUntilTime;
	public float callBoss1SaliteInterval;
	private float callBoss1SateliteTime;
	public bool isBoss;
	private MoveRotationAnimaterControl moveRotationAnimaterControl;
	
	public int maxBoss1SateliteCount;
	
	public int currentOnSateliteCount;
	public List<Boss1SateliteControl> currentOnsatelites = new List<Boss1SateliteControl>();
	
	public void Start()
	{
		SetStartProperties();
	}

	public override void Move ()
	{
		switch (currentStatus)
		{
			case Boss.STATUS.Move:
				// Within 2 units of the target: once the move deadline has passed it pauses for 4
				// to 5 s and resets the rotation; otherwise it picks a new target and keeps
				// moving.
				if(Vector2.Distance(movePosition,new Vector2(transform.position.x,transform.position.y)) < 2)
				{
					if(Time.timeSinceLevelLoad >= processUntilTime)
					{
						currentStatus = Boss.STATUS.Stop;
						processUntilTime = Time.timeSinceLevelLoad + Random.Range(4.0f,5.0f);
						moveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.Normal);
					}
					else
					{
						SetRandomMovePos();
					}
				}
				else if(!moveRotationAnimaterControl.isSomersaultReady)
				{
					// Tilts by vertical direction while no somersault is flagged: current y above
					// the target gives Left, below gives Right, and equal y leaves the rotation
					// unchanged.
					if(transform.position.y - movePosition.y > 0)
					{
						moveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.Left);
					}
					else if(transform.position.y - movePosition.y < 0)
					{
						moveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.Right);
					}
				}
				// Steps at speed units per second toward the target, also on the frame that picked
				// a new one.
				transform.position +=Vector3.Normalize(movePosition - transform.position) * Time.deltaTime * speed;
				break;
			case Boss.STATUS.Stop:
				if(Time.timeSinceLevelLoad >= processUntilTime)
				{
					currentStatus = Boss.STATUS.Move;
					// processUntilTime is the end of the stop here, so the next move window
					// starts from it.
					processUntilTime+= Random.Range(4.0f,5.0f);
					SetRandomMovePos();
					
					// A vertical jump of more than 30 units to the new target starts a somersault.
					// For example, going from y=0 to y=100 gives RightSomersault, and a drop of
					// more than 30 gives LeftSomersault.
					if(movePosition.y - transform.position.y > 30)
					{
						moveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.RightSomersault);
						moveRotationAnimaterControl.isSomersaultReady = true;
					}
					else if(movePosition.y - transform.position.y < -30)
					{
						moveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.LeftSomersault);
						moveRotationAnimaterControl.isSomersaultReady = true;
					}
				}
				break;
		}
		CallBos1Satelite();
	}

	public override bool DamageMySelf (float damage, bool callExplode = true)
	{
		// Later hits on a dead boss still report death; its end is reported only once.
		bool wasDead = this.isDead;
		bool isDead = base.DamageMySelf(damage, callExplode);
		if(isDead && !wasDead)
		{
			// GameManager is told only when isBoss is set; LevelManager is told either way.
			if(isBoss)
			{
				GameManager.instance.BossDead();	
			}
			LevelManager.instance.ContinueStopCreating();
		}
		return isDead;
	}
	
	private void CallBos1Satelite()
	{
		// Spawns at most one satellite per callBoss1SaliteInterval seconds, and only while fewer
		// than maxBoss1SateliteCount are counted.
		if(callBoss1SateliteTime < Time.timeSinceLevelLoad && currentOnSateliteCount < maxBoss1SateliteCount)
		{
			callBoss1SateliteTime = callBoss1SaliteInterval + Time.timeSinceLevelLoad;
			
			// Created at x=290, y=0 and registered before it is told to follow, so the angles are
			// respaced before it starts moving.
			GameObject instGO = EnemyGenerator.instance.CreateEnemy(new Vector3(290,0,20), EnemyGenerator.EnemyType.Boss1Satelite , true);
			IncOrDecCurrentOnSateliteCount(1,instGO.GetComponent<Boss1SateliteControl>());
			instGO.GetComponent<Boss1SateliteControl>().SetFollowedObject(transform);
		}
	}
	
	private void SetStartProperties()
	{
		SetRandomMovePos();
		// The first satellite can appear only one full interval after Start.
		callBoss1SateliteTime = callBoss1SaliteInterval + Time.timeSinceLevelLoad;
		
		moveRotationAnimaterControl = GetComponent<MoveRotationAnimaterControl>();
	}
	
	private void SetRandomMovePos()
	{
		// x lies in 45 to 200, and y lies within ±160 less half the x scale; for example,
		// localScale.x 40 gives y from -140 to 140. z is fixed at 20.
		movePosition = new Vector3(Random.Range(45.0f,200.0f),Random.Range(-160+transform.localScale.x/2,160-transform.localScale.x/2),20);
	}

	/// <summary>
	/// A positive change adds the satellite and a negative one removes it, then changeAmount is
	/// added to the counter; zero only respaces.
	/// </summary>
	public void IncOrDecCurrentOnSateliteCount(int changeAmount , Boss1SateliteControl sateliteControls)
	{
		if(changeAmount > 0)
		{
			currentOnsatelites.Add(sateliteControls);
		}
		else if(changeAmount < 0)
		{
			currentOnsatelites.Remove(sateliteControls);
		}
		
		currentOnSateliteCount += changeAmount;
		
		// Angles are sized from the list, not the counter, and handed out in list order, so a
		// removal respaces the survivors.
		float[] angles = Mathematics.Divide360DegreeEqualAngles(currentOnsatelites.Count);
		for (int i = 0; i < currentOnsatelites.Count; i++) {
			currentOnsatelites[i].angleOfFollowedObj = angles[i];
		}
	}
	
	public override void CheckRectLimit ()
	{
	}
}
