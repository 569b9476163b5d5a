using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NNonPlayerCell;
using System.Linq;
using NNonPlayerCell.NNonDiseaseCell;
using NCell;

namespace NTrigger
{

    /// <summary>
    /// Reveals the obstacle, making its collider and sprite active, once every non-player cell in
    /// the area is destroyed.
    /// </summary>
    public class DiseaseCellsEnd : AreaTrigger
    {
        private IEnumerable<NonPlayerCell> diseaseCells;
        [SerializeField]
        private GameObject obstacle;
        int diseaseCellCount;

        // Use this for initialization
        protected override void Start()
        {
            // The query is lazy; it runs again on every later enumeration.
            diseaseCells = Object.FindObjectsOfType<NonPlayerCell>().Where(npCell => collider2D.OverlapPoint(npCell.transform.position));
            diseaseCellCount = diseaseCells.Count();

            Cell.triggerdeli cellDestroyed = () =>
            {
                diseaseCellCount--;
                triggerAction();
            };

            foreach (NonPlayerCell npCell in diseaseCells)
            {
                npCell.onDestroy = cellDestroyed;
            }   
        }


        // Update is called once per frame
        protected override void Update()
        {

        }

        public override void triggerAction()
        {
            // With no cells in the area the count starts at zero, so the player's entry reveals the
            // obstacle.
            if (diseaseCellCount == 0)
            {
                obstacle.collider2D.enabled = true;
                obstacle.GetComponent<SpriteRenderer>().enabled = true;
                Destroy(this); //kill the trigger
            }
        }
    }

}
