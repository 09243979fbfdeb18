/*
 * Main boss body. At Start it loads numbered damage textures and shows its weapon level.
 * NewWeaponLevel steers toward weaponLevelPositions[weaponLevel] and then switches to Move, which
 * only bobs vertically. Falling health swaps the main texture in steps. On death it explodes the
 * active level's units, disables the main collider and drifts off-screen in Die until destroyed.
 * Explode starts repeated random explosions instead of the base behaviour, and
 * InstantiateDamageVision adds a decal when a Weapon part explodes.
 */
using UnityEngine;
using System.Collections;

public class BossControl : Boss 
{
	public string damageVisionLoadName;
	public string mainDamageVisionLoadName;
	public Texture2D[] damageVisionTextures;
	public Texture2D[] mainDamageVisionTextures;
	private float damageVisionMainChangeHealth;
	private float damageVisionmainChangeHealthInterval;
	public Transform mainCollider;
	private int damageVisionChangeCounter;
	
	public void Start()
	{
		damageVisionTextures = LoadDamageVisionTexture("Textures/DamageVisions/" + damageVisionLoadName);
		mainDamageVisionTextures = LoadDamageVisionTexture("Textures/DamageVisionMain/" + mainDamageVisionLoadName);
		
		// Health is split into one more band than there are textures; for example, health 1000
		// with 4 textures gives 200, so the first swap happens below 800.
		damageVisionmainChangeHealthInterval = health / (mainDamageVisionTextures.Length+1);
		damageVisionMainChangeHealth = health - damageVisionmainChangeHealthInterval;
		
		// Called after the textures and thresholds are ready, so the starting level's children are
		// shown.
		SetMyWeaponLevel();
	}

	public override void Move ()
	{
		switch (currentStatus)
		{
			case STATUS.NewWeaponLevel:
				// The cosine bob of level time is added on top of the homing step.
				transform.position += new Vector3(0, Mathf.Cos(Time.timeSinceLevelLoad) * Time.deltaTime * speed, 0);
				
				// Arrival is checked on x only, within 2 units, and the homing step still runs on
				// that frame.
				if(Mathf.Abs(transform.position.x - weaponLevelPositions[weaponLevel].x) < 2){
					currentStatus = STATUS.Move;
				}
			
				direction = (Vector3)(((weaponLevelPositions[weaponLevel] - new Vector2(transform.position.x,transform.position.y)).normalized * speed) * Time.deltaTime);
				
				transform.position += new Vector3(direction.x, direction.y, 0);
				break;
			case STATUS.Move:
				transform.position += new Vector3(0, Mathf.Cos(Time.timeSinceLevelLoad) * Time.deltaTime * speed, 0);
				break;
			case STATUS.Die:
				// Drifts down-left at 40 units per second while turning 5 degrees per second, and
				// is destroyed past y -700 or x -800.
				transform.position += new Vector3(-1,-0.5f,0) * Time.deltaTime * 40;
				transform.eulerAngles += new Vector3(0,0,5) * Time.deltaTime;
				
				if(transform.position.y < -700 || transform.position.x < -800)
					Destroy(gameObject);
				break;
		}
	}

	public override bool DamageMySelf (float damage, bool callExplode = true)
	{
		// Hits after death only play the explosion sound and report dead.
		if(isDead)
		{
			//Bir sonraki kisma yetismeden bir onceki kisim dusmana dusurulecek ise son patlamayi yap
			AudioControls.instance.PlayOneShootAudio("BossFirstExplosion",1);
			return true;
		}
		
		bool isDeadNow = base.DamageMySelf(damage, callExplode);
		
		if(isDeadNow)
		{
			GameManager.instance.BossDead();
			
			// Only the units under the current level's WeaponLevel child are exploded.
			foreach(Unit bossParts in transform.FindChild("WeaponLevel" + weaponLevel).GetComponentsInChildren<Unit>())
			{
				bossParts.Explode(true);
			}
			
			mainCollider.collider.enabled = false;
			
			currentStatus = STATUS.Die;
			
			// Level 11 also drops a health bonus at x 290 and a random y from -120 to 119.
			if(GameUserModel.currentLevelNum == 11)
			{
				BonusManager.instance.GenerateBonus(BonusManager.BONUS.Health , new Vector3(290 , Random.Range(-120 , 120) , 20));
			}
		}
		else if(damageVisionMainChangeHealth > health && damageVisionChangeCounter+1 <= mainDamageVisionTextures.Length)
		{
			// Swaps at most one texture per hit and stops after the last one. The next threshold
			// is set one band below current health, so a large hit swaps only once; for example,
			// health 750 against a threshold of 800 swaps and moves the threshold to 550.
			GameObject expl = (GameObject)Instantiate(GameManager.instance.explosions[(int)explodeObject], 
			new Vector3(damageVisionMainGO.position.x,damageVisionMainGO.position.y,19.5f),Quaternion.Euler(0,180,0));
			expl.transform.localScale = damageVisionMainGO.localScale * 1.2f;
			
			damageVisionMainGO.renderer.material.mainTexture = mainDamageVisionTextures[damageVisionChangeCounter];
			
			damageVisionMainChangeHealth = health - damageVisionmainChangeHealthInterval;
			damageVisionChangeCounter++;
		}
		return isDeadNow;
	}
	
	public override void Explode (bool showExplosion)
	{
		StartCoroutine(RandomExplosions());
	}
	
	private Texture2D[] LoadDamageVisionTexture(string resourcesPath)
	{
		System.Collections.Generic.List<Texture2D> textures = new System.Collections.Generic.List<Texture2D>();
		
		// Loads path0, path1 and so on, up to 20 textures, and stops at the first missing index,
		// so the numbering must run unbroken from 0.
		int maxTry = 20;
		for (int i = 0; i < maxTry; i++) 
		{
			Texture2D texture2D = (Texture2D)Resources.Load(string.Format("{0}{1}",resourcesPath,i), typeof(Texture2D));
		
			if(texture2D != null)
			{
				textures.Add(texture2D);
			}
			else
			{
				break;
			}
		}
		
		return textures.ToArray();
	}
	
	private IEnumerator RandomExplosions()
	{
		// Looks for a child named like this object without "(Clone)" and scatters explosions over
		// its scaled area.
		string findOrjObj = transform.name.Replace("(Clone)", string.Empty);
		
		Transform orjBoss = transform.FindChild(findOrjObj);
		
		// Runs while the component is enabled, one explosion every 0.1 to 0.2 s with a scale of 50
		// to 99; about half are silenced.
		while(enabled)
		{
			int randomScale = Random.Range(50,100);
		
			GameObject expl =  (GameObject)Instantiate(GameManager.instance.explosions[1], 
				new Vector3( orjBoss.position.x + Random.Range(orjBoss.localScale.x * -0.5f, orjBoss.localScale.x * 0.5f), 
				orjBoss.position.y + Random.Range(orjBoss.localScale.y * -0.5f, orjBoss.localScale.y * 0.5f),19.5f),Quaternion.Euler(0,180,0));	
			
			expl.transform.localScale = new Vector3(randomScale,randomScale);
			
			if(Random.Range(0,2)==0)expl.GetComponent<SpriteAnimaterController>().audioName = string.Empty;
			yield return new WaitForSeconds(Random.Range(0.1f,0.2f));
		}
	}
	
	public void InstantiateDamageVision(Vector3 position)
	{
		GameObject instGO = (GameObject)Instantiate(GameManager.instance.bossDamageVisionEffect, position, Quaternion.Euler(0,0,Random.Range(0,360)));
		// Picks a random damage texture and flare, and parents the decal to the boss so it moves
		// with it.
		instGO.renderer.material.mainTexture = damageVisionTextures[Random.Range(0,damageVisionTextures.Length)];
		instGO.transform.parent = transform;
		
		instGO.transform.GetChild(0).renderer.material.mainTexture = GameManager.instance.flareEffects[Random.Range(0,GameManager.instance.flareEffects.Length)];
	}
}
