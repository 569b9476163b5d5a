/*
 * Destroys the obstacle once every Cell that was inside this area at start has been destroyed,
 * then removes the trigger. Start counts the cells whose positions overlap the collider. It gives
 * each of them the same onDestroy callback, which decrements the count and calls triggerAction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NNonPlayerCell;
using System.Linq;
using NNonPlayerCell.NNonDiseaseCell;
using NCell;

namespace NTrigger
{

    public class DiseaseCellsDead : AreaTrigger
    {
        private IEnumerable<Cell> diseaseCells;
        [SerializeField]
        private GameObject obstacle;
        int diseaseCellCount;

        // Use this for initialization
        protected override void Start()
        {
            diseaseCells = Object.FindObjectsOfType<Cell>().Where(npCell => collider2D.OverlapPoint(npCell.transform.position));
            diseaseCellCount = diseaseCells.Count();
            Debug.Log(diseaseCellCount);

            Cell.triggerdeli cellDestroyed = () =>
            {
                diseaseCellCount--;
                triggerAction();
            };
            
            foreach (Cell npCell in diseaseCells)
                npCell.onDestroy = cellDestroyed;
            
        }


        // Update is called once per frame
        protected override void Update()
        {

        }

        public override void triggerAction()
        {
            // Player entry also reaches this check, so an area that held no cells opens as soon as
            // the player enters.
            if (diseaseCellCount == 0) 
            {
                Destroy(obstacle);
                Destroy(this);
            }
        }
    }

}
