/*
 * Ends the level once no Virus remains. FixedUpdate recounts Virus components every physics step
 * and calls nextLevel when that count reaches zero.
 */
using NPlayerCell;
using System;
using System.Linq;
using UnityEngine;
using NCell;
using NWallSegment;
using NVirus;
using System.Collections;

public class kill_the_virus_win : trigger_win {
    public override System.Collections.IEnumerator Start()
    {
        enemyCount = GameObject.FindObjectsOfType<Cell>().Where(cell => cell.GetComponent<Virus>() != null).Count();
        return base.Start();
    }

    public void FixedUpdate()
    {
        CheckVictoryCondition(false);
    }

    public override void CheckVictoryCondition(bool isWall)
    {
        // A fresh count here replaces any value the base callbacks decremented.
        enemyCount = GameObject.FindObjectsOfType<Virus>().Count();
        if (enemyCount <= 0)
        {
            nextLevel();
        }
    }
}
