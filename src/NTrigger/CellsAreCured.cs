/*
 * Enables the obstacle's collider once every curable diseased cell inside the area has been cured,
 * then removes this trigger. Start counts the NonPlayerCells whose positions lie inside the
 * collider. It leaves out those that cannot be cured or whose getDCount is below 1, then gives
 * each found cell the same onCure callback, which decrements the count and rechecks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NNonPlayerCell;
using System.Linq;
using NPlayerCell;
using NCell;

namespace NTrigger
{

    public class CellsAreCured : AreaTrigger
    {

        private IEnumerable<NonPlayerCell> diseaseCells;
        [SerializeField]
        private GameObject obstacle;
        int diseaseCellCount;

        // Use this for initialization
        protected override void Start()
        {
            // diseaseCells is a lazy LINQ query, so each enumeration below reruns
            // FindObjectsOfType and the overlap test.
            diseaseCells = Object.FindObjectsOfType<NonPlayerCell>().Where(npCell => collider2D.OverlapPoint(npCell.transform.position));
            diseaseCellCount = diseaseCells.Count();

            foreach (NonPlayerCell npCell in diseaseCells)
            {
                if (!npCell.canCure() || npCell.getDCount() < 1)
                {
                    diseaseCellCount--;
                }
            }

            Cell.triggerdeli cellCured = () =>
            {
                diseaseCellCount--;
                triggerAction();
            };

            foreach (NonPlayerCell npCell in diseaseCells)
                npCell.onCure = cellCured;
            Debug.Log(diseaseCellCount);
        }


        // Update is called once per frame
        protected override void Update()
        {

        }

        public override void triggerAction()
        {
            // The base class also calls this when the player enters, so an area whose count
            // started at zero enables the obstacle on entry.
            if (diseaseCellCount == 0)
            {
                obstacle.collider2D.enabled = true;
                Destroy(this);
            }
        }
    }

}
