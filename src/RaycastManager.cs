/*
 * Each frame while the local player is alive, a ray is cast along the player camera's forward
 * direction, up to the selected weapon's bullet range, and the nearest hit is kept for other code
 * to read. RaycastToSomewhere casts on demand and returns hits sorted by distance. Both casts
 * reuse ten-slot hit buffers, which are cleared before each cast so that leftover entries fail the
 * nonzero-distance filters.
 */
using System.Linq;
using UnityEngine;

public class RaycastManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so this refers to whichever RaycastManager woke last.
    /// </summary>
    public static RaycastManager instance;
    public RoomController roomController;
    public FPSController fpsController;

    private Ray m_rayCOS;
    private int m_hitCountCOS;

    private RaycastHit[] m_raycastHitCOS;
    private float m_nearestDistance;
    private float m_raycastDistance = 100f;

    private RaycastHit? m_centerOfScreenRaycast;
    public RaycastHit? centerOfScreenRaycast { get { return m_centerOfScreenRaycast; } }

    private Ray m_raySomewhere;
    private int m_hitCountSomewhere;
    private RaycastHit[] m_raycastHitSomewhere;

    void Awake()
    {
        instance = this;
        roomController = gameObject.GetComponent<RoomController>();

        // Each cast keeps at most ten hits, and RaycastNonAlloc drops any beyond that.
        m_raycastHitSomewhere = new RaycastHit[10];
        m_raycastHitCOS = new RaycastHit[10];
        m_rayCOS = new Ray();
        m_raySomewhere = new Ray();
    }

    void Update()
    {
        if (roomController.ourPlayer)
        {
            // Fetched from the player object once, then reused while it stays non-null.
            if (!fpsController)
                fpsController = roomController.ourPlayer.gameObject.GetComponent<FPSController>();

            if (!roomController.ourPlayer.playerKilled)
                CenterOfScreenRaycast();
        }
    }

    private void CenterOfScreenRaycast()
    {
        m_rayCOS.origin = fpsController.playerCamera.position;
        m_rayCOS.direction = fpsController.playerCamera.forward;

        m_raycastDistance = roomController.ourPlayer.playerWeapons.currentSelectedWeapon.bulletRange;

        // RaycastNonAlloc writes only the first hit-count slots, so the other slots are zeroed to
        // fail the distance > 0 test below.
        ClearArray(m_raycastHitCOS);
        m_hitCountCOS = Physics.RaycastNonAlloc(m_rayCOS, m_raycastHitCOS, m_raycastDistance);
        m_nearestDistance = Mathf.Infinity;

        if (m_hitCountCOS == 0)
            m_centerOfScreenRaycast = null;
        else
        {
            for (int i = 0; i < m_raycastHitCOS.Length; i++)
            {
                // With hits at 5 and 2 plus zeroed slots, the zeroed slots are skipped and the hit
                // at 2 is kept.
                if ((m_raycastHitCOS[i].distance < m_nearestDistance) && (m_raycastHitCOS[i].distance > 0f))
                {
                    m_nearestDistance = m_raycastHitCOS[i].distance;
                    m_centerOfScreenRaycast = m_raycastHitCOS[i];
                }
            }
        }
    }

    public RaycastHit[] RaycastToSomewhere(Vector3 from, Vector3 to, float distance)
    {
        m_raySomewhere.origin = from;
        // The to argument is used as a direction, not as a target point.
        m_raySomewhere.direction = to;

        ClearArray(m_raycastHitSomewhere);
        m_hitCountSomewhere = Physics.RaycastNonAlloc(m_raySomewhere, m_raycastHitSomewhere, distance);

        // Returns null when nothing is hit; otherwise a new array, nearest first, without
        // zero-distance slots.
        if (m_hitCountSomewhere == 0)
            return null;
        else
            return m_raycastHitSomewhere.OrderBy(i => i.distance)
                                   .Where(i => i.distance != 0f)
                                   .ToArray();
    }

    void ClearArray(RaycastHit[] tempArray)
    {
        for (int i = 0; i < tempArray.Length; i++)
        {
            if (tempArray[i].distance > 0f)
            {
                tempArray[i].distance = 0f;
            }
        }
    }
}
