/*
 * On each left click, casts a ray from the main camera through the mouse position and moves this
 * object to the point that was hit.
 */
using UnityEngine;


namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {

        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;


        // Update is called once per frame
        private void Update()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }


            RaycastHit hitInfo;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            bool hit = Physics.Raycast(ray, out hitInfo);
            if (!hit)
            {
                return;
            }

            // Pushes the object out along the surface normal; with the default offset it sits 1.5
            // units from the hit point, and then any target gets a SetTarget message.
            transform.position = hitInfo.point + hitInfo.normal*surfaceOffset;

            if ( setTargetOn != null)
                setTargetOn.SendMessage ( "SetTarget", transform );
        }
    }


}
