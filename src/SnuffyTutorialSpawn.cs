/*
 * Spawns the tutorial character when a transition to the house exterior begins and the tutorial
 * manager has not yet marked it introduced. When the transition ends, the character is sent
 * running to a target. Any instance left over is destroyed when the next transition begins.
 */
using UnityEngine;

public class SnuffyTutorialSpawn : MonoBehaviour
{
    private GameObject m_prefab;

    [SerializeField] private EnvironmentManager m_environmentManager;
    [SerializeField] private TutorialManager m_tutorialManager;

    [SerializeField] private Transform m_snuffyTarget;

    private GameObject m_instance;

    private void Start()
    {
        m_environmentManager.BeginTransition += (EnvironmentTransitionEventArgs t) =>
        {
            if (m_instance != null)
            {
                Destroy(m_instance);
                m_instance = null;
            }

            // The flag is set right after spawning, so later visits spawn nothing.
            if (!m_tutorialManager.DayTwoSnuffyIntroduced && t.Environment.name == "MiffyHouseExterior")
            {
                m_prefab = Resources.Load<GameObject>("Prefabs/Characters/TutorialSnuffy");
                m_instance = Instantiate(m_prefab);
                m_instance.transform.position = transform.position;
                m_instance.transform.rotation = transform.rotation;
                // Placed at this spawner's position and rotation and parented to it, so it is
                // destroyed along with the spawner.
                m_instance.transform.parent = transform;
                m_tutorialManager.DayTwoSnuffyIntroduced = true;
            }
        };


        m_environmentManager.EndTransition += () =>
        {
            if (m_instance != null)
            {
                m_instance.GetComponent<SnuffyTutorialBehaviour>().Run(m_snuffyTarget);
            }
        };
    }
}
