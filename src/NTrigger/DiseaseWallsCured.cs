/*
 * Destroys the obstacle once fewer than a fifth of the scene's diseased wall segments remain, then
 * removes this trigger. Start is a coroutine: after two end-of-frame waits it counts WallSegments
 * that carry a DiseaseWall. It then sets the shared static DiseaseWall.onDestroy so that each
 * cured wall decrements diseaseCount and rechecks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NNonPlayerCell;
using System.Linq;
using NPlayerCell;
using NWallSegment;
using NDisease;

namespace NTrigger
{

    public class DiseaseWallsCured : AreaTrigger
    {

        private IEnumerable<WallSegment> diseaseWalls;
        [SerializeField]
        private GameObject obstacle;    
        int diseaseCount;
		int diseases;

        // Use this for initialization
        public IEnumerator Start()
        {
			//because the other shit has to execute first
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
            diseaseWalls = Object.FindObjectsOfType<WallSegment>().Where(wall => wall.GetComponent<DiseaseWall>() != null);
            // diseases keeps the starting total for the threshold; it counts segments, not
            // DiseaseWall components.
            diseases = diseaseCount = diseaseWalls.Count();
            DiseaseWall.destroydeli wallDestroyed = () =>
            {
                Debug.Log("hue");
                diseaseCount--;
                triggerAction();
            };
            Debug.Log(diseaseWalls.Count());
            // This static assignment replaces whatever handler another script set, such as
            // trigger_win's; whichever runs last is the one kept.
            DiseaseWall.onDestroy = wallDestroyed;
        }

        // Update is called once per frame
        protected override void Update()
        {
        }

        public override void triggerAction()
        {
            Debug.Log(diseaseCount);
            // With 10 walls the threshold is 2.0, so the obstacle goes when one wall is left.
            // Before Start finishes, diseases is 0, so player entry cannot pass this check.
            if (diseaseCount < 0.2f*diseases)
            {
                Debug.Log("fuck");
                Destroy(obstacle);
                Destroy(this);
            }
        }
    }

}
