/*
 * Periodically opens each cover and releases mini ships while the root boss lives. Every
 * createTimeInterval seconds of level time each cover runs its own coroutine. The cover shrinks to
 * zero width over about a second, then after one second spawns createMiniSpaceShipCount ships of
 * enemyType, createMiniSpaceShipInterval apart. Each ship gets FrontDirect movement and the
 * moveOutInBoss clip, and after another second the cover closes.
 */
using UnityEngine;
using System.Collections;

public class BossCreateMiniSpaceShipControl : AddedWeapons 
{
	public int createMiniSpaceShipCount;
	public float createMiniSpaceShipInterval;
	public Transform[] coversGO;
	public AnimationClip moveOutInBoss;
	private float createTime;
	public float createTimeInterval;
	public EnemyGenerator.EnemyType enemyType;
	
	public void Update()
	{
		if(createTime <= Time.timeSinceLevelLoad)
		{
			CreateMiniSpaceShips();
			// createTime starts at 0, so the first opening happens on the first Update.
			createTime = Time.timeSinceLevelLoad + createTimeInterval;
		}
	}
	
	private void CreateMiniSpaceShips()
	{
		if(IsRootBossDead())
		{
			enabled = false;
			return;
		}
		
		foreach (Transform coverGO in coversGO) 
		{
			StartCoroutine(CreateMiniSpaceShipCoroutine(coverGO));
		}
	}
	
	private IEnumerator CreateMiniSpaceShipCoroutine(Transform openedCoverGO)
	{
		float smoother = 0;
		
		while(openedCoverGO.localScale.x > 0)
		{
			smoother += Time.deltaTime;
			
			openedCoverGO.localScale = new Vector3(Mathf.Lerp(1,0,smoother),1,1);

			yield return 0;
		}

		yield return new WaitForSeconds(1);
		
		for(int i = 0 ; i < createMiniSpaceShipCount ; i++)
		{
			GameObject instGO = EnemyGenerator.instance.CreateEnemy(new Vector3(openedCoverGO.position.x, openedCoverGO.position.y , 20),enemyType, false);
			instGO.GetComponent<MoveWayPointSystemControl>().SetMoveStyle(LevelManager.instance.moveManager.GetMoveStyleIdByName("FrontDirect"), false , false, 1);
			Animation animation = instGO.AddComponent<Animation>();
			animation.AddClip(moveOutInBoss, "animBoss4MiniSpaceShipOut");
			instGO.animation.Play("animBoss4MiniSpaceShipOut");
			yield return new WaitForSeconds(createMiniSpaceShipInterval);
		}
		
		yield return new WaitForSeconds(1);
		
		smoother = 0;
		
		while(openedCoverGO.localScale.x < 1)
		{
			smoother += Time.deltaTime;
			
			openedCoverGO.localScale = new Vector3(Mathf.Lerp(0,1,smoother),1,1);

			yield return 0;
		}
	}
}
