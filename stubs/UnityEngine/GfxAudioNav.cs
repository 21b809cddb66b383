// Stand-in for Unity's UnityEngine.AudioSource, AudioListener and NavMeshAgent. Audio keeps its play state and
// plays nothing; the agent walks its transform in a straight line to the destination at its speed (no nav mesh).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public class AudioListener : Behaviour { }

    // A MonoBehaviour here so that the player loop calls its Update like any script's.
    public class NavMeshAgent : MonoBehaviour
    {
        bool hasPath;
        public float radius { get; set; } = 0.5f;
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public Vector3 destination { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        void Update()
        {
            if (!hasPath) return;
            Vector3 pos = transform.position;
            Vector3 next = Vector3.MoveTowards(pos, destination, speed * Time.deltaTime);
            transform.position = next;
            if (next == destination) hasPath = false;
        }
    }
}
