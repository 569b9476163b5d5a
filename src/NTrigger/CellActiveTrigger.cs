/*
 * Switches a fixed group of cells on while the player is inside the area, and off once the player
 * has been outside for cooldown seconds. Start gathers every Cell carrying a Virus or
 * AIWhiteBloodCell whose position lies inside this collider. Entering activates the group and
 * cancels any pending countdown, leaving starts the countdown, and Update deactivates the group
 * when it runs out. addNewCell adds further cells to the same group.
 */
using UnityEngine;
using NCell;
using System.Collections.Generic;
using System.Linq;
using NPlayerCell;
using NAIPersonalityFSM;
using NVirus;

namespace NTrigger {

    public class CellActiveTrigger : AreaTrigger
    {
        private List<Cell> cells;
        [SerializeField]
        private float cooldown = 5.0f;
        private float cooldownCur;
        private int updateCount;

        protected override void Start()
        {
            cells = new List<Cell>();
            foreach (Cell npCell in Object.FindObjectsOfType<Cell>().Where(npCell => collider2D.OverlapPoint(npCell.transform.position) && (npCell.GetComponent<Virus>() || npCell.GetComponent<AIWhiteBloodCell>())))
            {
                cells.Add(npCell);
            }
        }

        protected override void Update()
        {
            updateCount++;
            // A value of zero means no countdown is running. With cooldown 5, leaving and coming
            // back after 3 s resets it to 0 in triggerAction, so the cells are never deactivated.
            if(cooldownCur > 0) {
           		cooldownCur -= Time.deltaTime;

            	if(cooldownCur <= 0) {
            		deactivate();
            	}
            }
        }

        public override void triggerAction()
        {
        	cooldownCur = 0;
            activate();
        }
        public override void triggerExitAction()
        {
            cooldownCur = cooldown;
        }

        public void deactivate()
        {
            foreach (Cell c in cells)
            {
                c.deactivate();
            }
        }

        public void activate()
        {
            foreach (Cell c in cells)
            {
                c.activate();
            }
        }

        public void addNewCell(Cell cell)
        {
            cells.Add(cell);
        }
        
    }
}
