/*
 * Base for level win conditions. Its Start coroutine waits two end-of-frame points, then gives
 * each enemy cell an onDestroy callback and sets the static DiseaseWall.onDestroy. Those callbacks
 * decrement enemyCount or diseaseCount and call the subclass's CheckVictoryCondition, passing true
 * for walls. diseases keeps the starting number of DiseaseWall components. nextLevel fades out
 * through LevelTransition, handing it endScene, which saves the unlocked level and loads the next
 * scene, or scene 0 after the last.
 */
using NPlayerCell;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NCell;
using NWallSegment;
using NVirus;
using NAIPersonalityFSM;
using NDisease;
using NMenu;

public abstract class trigger_win : MonoBehaviour {

    protected int diseaseCount;
    protected int diseases;
    protected int enemyCount;
    public bool winner;
    public Cell.triggerdeli enemyDestroyed;
    [SerializeField]
    private GameObject menu;
    [SerializeField]
    private GameObject pause;
    [SerializeField]
    private GameObject next;

    public virtual System.Collections.IEnumerator Start()
    {
        yield return new WaitForEndOfFrame(); // this is to slightly delay the read, to allow for any other reads to happen first.
        yield return new WaitForEndOfFrame();
        enemyDestroyed = () =>
        {
            enemyCount--;
            CheckVictoryCondition(false);
        };

        DiseaseWall.destroydeli wallDestroyed = () =>
        {
            diseaseCount--;
            CheckVictoryCondition(true);
        };
        // Assigning the shared static replaces any handler set earlier, so only one wall callback
        // is active at a time.
        DiseaseWall.onDestroy = wallDestroyed;

        foreach (Cell npCell in UnityEngine.Object.FindObjectsOfType<Cell>().Where(cell => (cell.GetComponent<AIPersonalityFSM>() != null && cell.GetComponent<AIBasic>() == null) || cell.GetComponent<Virus>() != null))
        {
            npCell.onDestroy = enemyDestroyed;
        }

        WallSegment[] segments = UnityEngine.Object.FindObjectsOfType<WallSegment>();
        int count = 0;
        foreach (WallSegment seg in segments)
        {
            count += seg.GetComponents<DiseaseWall>().Length;
        }
        // Counts DiseaseWall components, so a segment carrying two of them counts twice.
        diseases = diseaseCount = count;
    }

	public virtual float getDiseaseCells() {
		// Gives the number of walls above the 10% allowance, truncated. With 20 walls and 5 left
		// this returns 3; with 2 or fewer it returns 0.
		return (diseaseCount > diseases*0.1f? (int)(diseaseCount - diseases*0.1f) : 0);
	}

	public virtual int getEnemyCount() {
		return enemyCount;
	}

	public virtual void addEnemy(int num) {
		enemyCount += num;
	}

    private void endScene()
    {
        // Keeps the highest unlocked index, so replaying an earlier level never lowers it.
        PlayerPrefs.SetInt("LevelsUnlocked", Mathf.Max(Application.loadedLevel + 1, PlayerPrefs.GetInt("LevelsUnlocked")));
        PlayerPrefs.Save();
        NGUITools.SetActive(menu, true);
        NGUITools.SetActive(pause, false);
        // Past the last scene in build order, play returns to scene 0.
        if (Application.loadedLevel + 1 >= Application.levelCount)
        {
            Application.LoadLevel(0);
        }
        else
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
    }

    public void nextLevel()
    {
        winner = false;
        // endScene is passed to FadeOut as its callback, so the scene change is left to
        // LevelTransition.
        GetComponent<LevelTransition>().FadeOut(endScene);
    }

    public abstract void CheckVictoryCondition(bool isWall);

}
