/*
 * Tracks progress toward clearing disease walls and enemy cells on two LifeBar meters, and
 * declares the win. Start finds the meters, counts enemies and launches delayedRead before handing
 * over to trigger_win.Start. That base coroutine fills diseaseCount and diseases and hooks the
 * destroy callbacks that call CheckVictoryCondition. delayedRead picks which meters to show once
 * both counts exist. Winning requires disease at or below a tenth of its start and no enemies
 * left, and it turns the visible bar into a green, clickable ProgClick marker.
 */
using System.Linq;
using UnityEngine;
using NCell;
using NAIPersonalityFSM;
using NWallSegment;
using NVirus;
using NDisease;
using System.Collections;
using NMenu;

public class eliminate_disease_win:trigger_win
{

    GameObject diseaseBar;
	GameObject enemyBar;
	LifeBar diseaseProgressScript;
	LifeBar enemyProgressScript;

	int totalEnemies;
	bool isDisease;
	bool isEnemies;

	[SerializeField]
	private GUIStyle endStyle;

    public override System.Collections.IEnumerator Start()
    {
		diseaseBar = GameObject.Find("ProgressMeterDisease");
		enemyBar = GameObject.Find("ProgressMeterEnemy");
		if (diseaseBar != null) {
			diseaseProgressScript = diseaseBar.GetComponent<LifeBar>();
		}
		if (enemyBar != null) {
			enemyProgressScript = enemyBar.GetComponent<LifeBar>();
		}
        // Counts cells that have an AIPersonalityFSM but no AIBasic, or that have a Virus. This is
        // the same filter the base uses when attaching enemyDestroyed.
        enemyCount = Object.FindObjectsOfType<Cell>().Where(cell => (cell.GetComponent<AIPersonalityFSM>() != null && cell.GetComponent<AIBasic>() == null) || cell.GetComponent<Virus>() != null).Count();
		totalEnemies = enemyCount;

		StartCoroutine(delayedRead());
		// Returning the base enumerator makes Unity run the base's delayed setup as this Start
		// coroutine.
		return base.Start();
    }

    void Update()
    {

    }

    void OnGUI()
    {
        if (winner)
        {
            GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.85f, Screen.width * 0.3f, Screen.height * 0.1f), "Press the progress bar to proceed.", endStyle);
        }
    }

	public IEnumerator delayedRead() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// The third wait puts this read one frame after the base's two-wait setup, so diseaseCount
		// has been filled in by then.
		yield return new WaitForEndOfFrame();
		isDisease = (diseaseCount != 0);
		isEnemies = (enemyCount != 0);
		// When both kinds are present, each bar shows half of the total progress with the half
		// texture.
		if (isDisease && isEnemies)
		{
			enemyBar.transform.localEulerAngles = Vector3.zero;
			Texture halfprog = Resources.Load<Texture>("Sprites/progresshalf");
			diseaseBar.renderer.material.mainTexture = halfprog;
			enemyBar.renderer.material.mainTexture = halfprog;
		}
		else if (isDisease)
		{
			diseaseBar.transform.localEulerAngles = Vector3.zero;
			enemyBar.SetActive(false);
		}
		else if (isEnemies)
		{
			enemyBar.transform.localEulerAngles = Vector3.zero;
			diseaseBar.SetActive(false);
		}
	}

    public override void CheckVictoryCondition(bool isWall)
    {
		if (diseaseProgressScript != null) {
			if (isDisease && isEnemies)
			{
				if (isWall)
				{
					// 0.555 is about 0.5 / 0.9, so the disease half fills once 90% of the walls
					// are cured, capped at 0.5. For example, 18 of 20 cured gives 0.555 * 0.9 ≈
					// 0.4995.
					diseaseProgressScript.notifyPercentage(Mathf.Min(0.555f * (1 - (float)diseaseCount / diseases), 0.5f), true);
				}
				else
				{
					enemyProgressScript.notifyPercentage(0.5f * (1 - (float)enemyCount / totalEnemies), true);
				}
			}
			else if (isDisease)
			{
				// 1.111 is about 1 / 0.9, so clearing 90% of the walls fills the bar; the cap
				// keeps it just below 1.
				diseaseProgressScript.notifyPercentage(Mathf.Min(1.111f * (1 - (float)diseaseCount / diseases), 0.9999f), false);
			}
			else if (isEnemies)
			{
				enemyProgressScript.notifyPercentage(Mathf.Min(1 - (float)enemyCount / totalEnemies, 0.9999f), false);
			}
		}
		// With 20 walls, the win comes once diseaseCount is 2 or fewer and no enemies remain.
		// winner stops this block from running twice.
		if (diseaseCount <= 0.1f*diseases && enemyCount <= 0 && !winner)
		{
			winner = true;
			
			GameObject completeBit = new GameObject();
			if (diseaseBar != null)
			{
				GameObject bar;
				// The disease bar is active only when disease existed. In that case its child
				// becomes the green marker and the enemy bar's child is hidden.
				if (diseaseBar.activeSelf) {
					bar = diseaseBar;
					enemyBar.transform.GetChild(0).gameObject.SetActive(false);
				}
				else {
					bar = enemyBar;
				}
				bar.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.green;
				completeBit.transform.parent = bar.transform;
				completeBit.transform.localPosition = Vector2.zero;
				completeBit.transform.localScale = new Vector2(0.1f, 0.1f);
				// Sizes the click area from the bar's rendered width so ProgClick can receive the
				// press.
				completeBit.AddComponent<CircleCollider2D>().radius = bar.renderer.bounds.size.x * 1.5f;
				completeBit.AddComponent<ProgClick>();
				SpriteRenderer completeSprite = completeBit.AddComponent<SpriteRenderer>();
				completeSprite.sprite = Resources.Load<Sprite>("Sprites/progresscomplete");
				completeSprite.color = Color.green;
			}
		}
    }

	/// <summary>
	/// Raising totalEnemies too keeps the fraction meaningful. For example, 4 of 4 remaining plus 2
	/// new enemies becomes 6 of 6, and the bar drops back to 0.
	/// </summary>
	public override void addEnemy(int num) {
		enemyCount += num;
		totalEnemies += num;
		if (isDisease) {
			enemyProgressScript.notifyPercentage(0.5f * (1 - (float)enemyCount / totalEnemies), true);

		}
		else {
			enemyProgressScript.notifyPercentage(1 - (float)enemyCount / totalEnemies, false);
		}
	}
}
