using UnityEngine;
using System.Collections;

public class BossFightHelicopter : MonoBehaviour {

	public float health;
	public Animator animator;
	public tk2dSprite helicopter;
	public tk2dSpriteAnimator bossDestroyAnimator;

	[Header("Damage visualization")]
	public GameObject hitReaction;
	public GameObject[] explosions;

	[Header("Cannon firing")]
	public tk2dSpriteAnimator cannon;
	public Bullet[] shells;
	
	[Header("Rocket launching")]
	public Transform rocketToLaunch;
	public Transform rocketToDrop;
	public GameObject[] rocketExplosions;
	
	[Header("Cracks")]
	public Transform[] averageCracks;
	public Transform[] hardCracks;
	
	[Header("Waypoints")]
	public Waypoint[] flyToLeftWaypoints;
	public Waypoint[] flyToRightWaypoints;
	public Waypoint[] launchRocketToLeft;
	public Waypoint[] launchRocketToRight;

	private bool idle = true;
	private float idleTimer;
	private float timer;
	private bool leftSide;
	private bool canBeDamaged = true;
	private bool apeared;

	public void StartBossFight() {
		StartCoroutine(Appearing());
	}

	IEnumerator Appearing () {
		float t = 0;
		while (t < 2) {

            if (GameController.getInstance.paused) {
                yield return 0;
                continue;
            }

			t += Time.deltaTime;
			helicopter.transform.position = Vector3.Lerp(new Vector3(20, 1.5f, 0), new Vector3(9.4f, 1.5f, 0), t / 2);
			yield return 0;
		}
		apeared = true;
		yield break;
	}

	void Update () {
        if (GameController.getInstance.paused || GameController.getInstance.isBetweenScreens) {
            return;
        }

		if (health <= 0 || !apeared) {
			return;
		}

		if (idle) {
			idle = false;
			if (health > 66) {
				StartCoroutine(Phase1());
				print("phase1 " + health);
			}
			else if (health > 33) {
				StartCoroutine(Phase2());
				print("phase2 " + health);
			}
			else if (health <= 33) {
				StartCoroutine(Phase3());
			}
		}
	}

	IEnumerator Phase1() {
		print("start phase1");
		
		Waypoint[] waypoints;
		if (leftSide) {
			waypoints = flyToRightWaypoints;
		}
		else {
			waypoints = flyToLeftWaypoints;
		}
		leftSide = !leftSide;

		for (int i = 0; i < waypoints.Length; i++) {
			timer = waypoints[i].time;
			helicopter.transform.localScale = waypoints[i].scale;

			while (timer > 0) {

                if (GameController.getInstance.paused) {
                    yield return 0;
                    continue;
                }

				timer -= Time.deltaTime;
				helicopter.transform.position = Vector3.Lerp(waypoints[i].startPoint.position, waypoints[i].finPoint.position, (waypoints[i].time - timer) / waypoints[i].time);
				yield return null;
			}
		}

		for (int i = 0; i < shells.Length; i++) {
			if (health <= 66 || !canBeDamaged) {
				idle = true;
				yield break;
			}
			
			if (Random.Range(0, 2) == 0)
			{
				AudioControl.getInstance.PlaySound("cannon");
			}
			else {
				AudioControl.getInstance.PlaySound("cannon2");
			}
			cannon.gameObject.SetActive(true);
            
			Bullet shell = shells[i];
			shell.gameObject.SetActive(true);
			shell.transform.position = new Vector3(cannon.transform.position.x, cannon.transform.position.y, cannon.transform.position.z + 0.1f);
			
			if (cannon.transform.position.x > 0) {
				shell.speed = -8;
			}
			else {
				shell.speed = 8;
			}
			
			timer = 1 + Time.time;
			
			while (timer > Time.time){

                if (GameController.getInstance.paused) {
                    yield return 0;
                    continue;
                }

				if (health <= 66 || !canBeDamaged) {
					idle = true;
					yield break;
				}
				else {
					yield return null;
				}
			}
		}

		timer = 1 + Time.time;
		while (timer > Time.time)
		{
            if (GameController.getInstance.paused) {
                yield return 0;
                continue;
            }

			if (health <= 66)
			{
				idle = true;
				yield break;
			}
			else {
				yield return null;
			}
		}
		idle = true;
		yield break;
	}

	IEnumerator Phase2() {
		print("start phase2");

		Waypoint[] waypoints;
		
		if (leftSide) {
			waypoints = flyToRightWaypoints;
		}
		else {
			waypoints = flyToLeftWaypoints;
		}
		leftSide = !leftSide;
		
		for (int i = 0; i < waypoints.Length; i++) {
			timer = waypoints[i].time;
			helicopter.transform.localScale = waypoints[i].scale;
			
			if (i == 1) {
				StartCoroutine(DropAverageCracks());
			}
			
			while (timer > 0) {
                if (GameController.getInstance.paused) {
                    yield return 0;
                    continue;
                }

				timer -= Time.deltaTime;
				helicopter.transform.position = Vector3.Lerp(waypoints[i].startPoint.position, waypoints[i].finPoint.position, (waypoints[i].time - timer) / waypoints[i].time);
				yield return null;
			}
		}

		StartCoroutine(LaunchRockets(!leftSide));

		timer = 6.5f + Time.time;
		while (timer > Time.time)
		{
            if (GameController.getInstance.paused) {
                yield return 0;
                continue;
            }

			if (health <= 33 || !canBeDamaged)
			{
				idle = true;
                yield break;
			}
			else {
				yield return null;
			}
		}
		idle = true;
		yield break;
	}

	IEnumerator LaunchRockets(bool dir) {

		Waypoint[] rocketLaunchWaypoints;
		if (dir) {
			rocketLaunchWaypoints = launchRocketToLeft;
		}
		else {
			rocketLaunchWaypoints = launchRocketToRight;
		}
		float t = 0;

		rocketToLaunch.gameObject.SetActive(true);
		for (int i = 0; i < rocketLaunchWaypoints.Length; i++) {
			t = rocketLaunchWaypoints[i].time;
			rocketToLaunch.localScale = rocketLaunchWaypoints[i].scale;

			while (t > 0) {
                if (GameController.getInstance.paused) {
                    yield return 0;
                    continue;
                }

				t -= Time.deltaTime;
				rocketToLaunch.position = Vector3.Lerp(rocketLaunchWaypoints[i].startPoint.position, rocketLaunchWaypoints[i].finPoint.position, (rocketLaunchWaypoints[i].time - t) / rocketLaunchWaypoints[i].time);
				yield return null;
			}
		}

		yield return new WaitForSeconds(1);

		t = 1;
		rocketToDrop.gameObject.SetActive(true);
		Vector3 start = new Vector3(GameController.getInstance.player.transform.position.x, 7, rocketToDrop.position.z);
		Vector3 fin = new Vector3(GameController.getInstance.player.transform.position.x, 0, rocketToDrop.position.z);
		while (t > 0) {

            if (GameController.getInstance.paused) {
                yield return 0;
                continue;
            }

			t -= Time.deltaTime;
			rocketToDrop.position = Vector3.Lerp(start, fin, (1 - t) / 1);
			yield return null;
		}
		rocketToDrop.gameObject.SetActive(false);
		rocketExplosions[0].SetActive(true);
		rocketExplosions[0].transform.position = rocketToDrop.position;
		yield return new WaitForSeconds(0.3f);

		rocketExplosions[1].SetActive(true);
		rocketExplosions[2].SetActive(true);
		rocketExplosions[1].transform.position = new Vector3(rocketToDrop.position.x + 1, rocketToDrop.position.y, rocketToDrop.position.z);
		rocketExplosions[2].transform.position = new Vector3(rocketToDrop.position.x - 1, rocketToDrop.position.y, rocketToDrop.position.z);
		yield break;
	}

	IEnumerator Phase3() {
		print("start phase3");

		Waypoint[] waypoints;
		Waypoint[] rocketLaunchWaypoints;
		
		if (leftSide) {
			waypoints = flyToRightWaypoints;
			rocketLaunchWaypoints = launchRocketToLeft;
		}
		else {
			waypoints = flyToLeftWaypoints;
			rocketLaunchWaypoints = launchRocketToRight;
		}
		leftSide = !leftSide;
		
		for (int i = 0; i < waypoints.Length; i++) {
			
			if (i == 1) {
				StartCoroutine(DropHardCracks());
			}

			timer = waypoints[i].time;
			helicopter.transform.localScale = waypoints[i].scale;

			
			while (timer >= 0) {
                if (GameController.getInstance.paused) {
                    yield return 0;
                    continue;
                }

				if (health <= 0) {
					idle = true;
					yield break;
				}
				
				timer -= Time.deltaTime;
				helicopter.transform.position = Vector3.Lerp(waypoints[i].startPoint.position, waypoints[i].finPoint.position, (waypoints[i].time - timer) / waypoints[i].time);
				yield return null;
			}
		}
		
		timer = 5f + Time.time;
		while (timer > Time.time)
		{
            
            if (GameController.getInstance.paused) {
                yield return 0;
                continue;
            }

			if (health <= 0 || !canBeDamaged)
			{
				idle = true;
				yield break;
			}
			else {
				yield return null;
			}
		}
		idle = true;
		yield break;
	}

	IEnumerator DropAverageCracks() {
		yield return new WaitForSeconds(0.4f);

		for (int i = 0; i < averageCracks.Length; i++) {
            if (GameController.getInstance.paused) {
                i--;
                yield return 0;
                continue;
            }

			StartCoroutine(DropCrack(averageCracks[i], 1, i));
			yield return new WaitForSeconds(0.2f);
		}
	}

	IEnumerator DropHardCracks() {
		yield return new WaitForSeconds(0.3f);

		for (int i = 0; i < hardCracks.Length; i++) {
            if (GameController.getInstance.paused) {
                i--;
                yield return 0;
                continue;
            }

			StartCoroutine(DropCrack(hardCracks[i], 1, i));
			yield return new WaitForSeconds(0.2f);
		}
	}

	IEnumerator DropCrack(Transform crack, float speed, int index) {
		float t = speed;
		Vector3 start = new Vector3(helicopter.transform.position.x, helicopter.transform.position.y, crack.position.z);
		Vector3 finish = new Vector3(helicopter.transform.position.x, -1, crack.position.z);
		crack.gameObject.SetActive(true);
		while (t >= 0) {
            if (GameController.getInstance.paused) {
                yield return 0;
                continue;
            }

            crack.position = Vector3.Lerp(start, finish, (speed - t) / speed);
			t -= Time.deltaTime;
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		crack.gameObject.SetActive(false);
		yield break;
	}

	IEnumerator Explosions() {
		if (!canBeDamaged) {
			yield break;
		}

		canBeDamaged = false;
		for (int i = 0; i < explosions.Length; i++) {
            if (GameController.getInstance.paused) {
                i--;
                yield return 0;
                continue;
            }

			explosions[i].SetActive(true);
			if (Random.Range(0, 2) == 0) {
				AudioControl.getInstance.PlaySound("explosion");
			}
			else {
				AudioControl.getInstance.PlaySound("explosion2");
			}

			yield return new WaitForSeconds(0.1f);
		}
		if (health <= 66) {
			helicopter.SetSprite("pose_boss_heli_02");
		}
		if (health <= 33) {
			helicopter.SetSprite("pose_boss_heli_03");
		}
		yield return new WaitForSeconds(1f);
		canBeDamaged = true;
		yield break;
	}

	void OnGUI() {
#if UNITY_EDITOR
		GUI.skin.label.fontSize = 48;
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("HEALTH: " + health, GUILayout.Width(250));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
#endif
	}

	public void ApplyDamage() {
		if (!canBeDamaged) {
			return;
		}
		health -= 1;

		int index = Random.Range(0, explosions.Length);
		explosions[index].SetActive(true);

		if (health == 66) {
			helicopter.SetSprite("pose_boss_heli_02");
			StartCoroutine(Explosions());
		}
		else if (health == 33) {
			helicopter.SetSprite("pose_boss_heli_03");
			StartCoroutine(Explosions());
		}
		else if (health == 0) {
			StartCoroutine(Explosions());
			StartCoroutine(DeathAnimation());
		}
	}

	IEnumerator DeathAnimation() {
		AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_classic);
		if (GameController.getInstance.player.pickedGun) {
			AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_boxer);
		}

		float t = 0;
		Vector3 startPos = helicopter.transform.position;
		Vector3 finPos;
		if (leftSide) {
			finPos = new Vector3(-20, helicopter.transform.position.y, helicopter.transform.position.z);
		}
		else {
			finPos = new Vector3(20, helicopter.transform.position.y, helicopter.transform.position.z);
		}

		while (t < 2) {
            if (GameController.getInstance.paused) {
                yield return 0;
                continue;
            }
            
			t += Time.deltaTime;
			helicopter.transform.position = Vector3.Lerp(startPos, finPos, t / 2);
			yield return 0;
		}

		helicopter.gameObject.SetActive(false);

		bossDestroyAnimator.gameObject.SetActive(true);
		bossDestroyAnimator.Play("destroy_heli");

		t = 0;
		while (bossDestroyAnimator.IsPlaying("destroy_heli")) {
            if (GameController.getInstance.paused) {
                yield return 0;
                continue;
            }

			t += Time.deltaTime;
			bossDestroyAnimator.transform.localScale = Vector3.Lerp(Vector3.one * 2, Vector3.one, t / 2);
			yield return 0;
		}

		bossDestroyAnimator.gameObject.SetActive(false);



		yield break;
	}
}
