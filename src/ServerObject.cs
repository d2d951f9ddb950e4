using UnityEngine;

/// <summary>
/// An object that the server created. It walks where the server tells it, at its speed.
/// </summary>
public class ServerObject : MonoBehaviour
{
    public int ID { get; private set; }
    public ServerObjectType Type { get; private set; }
    public ActionState State { get; private set; }

    /// <summary>
    /// Units walked in a second.
    /// </summary>
    public float Speed = 3;

    private Vector3 destination;
    private Transform followTarget;
    private float followDistance;

    /// <summary>
    /// Also called again to renumber the object after an earlier one is destroyed.
    /// </summary>
    public void Initialize(int id, ServerObjectType type)
    {
        ID = id;
        Type = type;
    }

    public void SetSize(float width, float height)
    {
        transform.localScale = new Vector3(width, height, 1);
    }

    public void Move(Vector3 position)
    {
        followTarget = null;
        destination = position;
        State = ActionState.Move;
    }

    /// <summary>
    /// The player's own tap; it walks the same way as a Move from the server.
    /// </summary>
    public void MoveTo(Vector3 position)
    {
        Move(position);
    }

    public void Stop(float x, float y)
    {
        followTarget = null;
        State = ActionState.Idle;
        transform.position = new Vector3(x, y);
    }

    /// <summary>
    /// Walks toward the target each frame until it is within distance of it.
    /// </summary>
    public void Follow(Transform target, float distance)
    {
        followTarget = target;
        followDistance = distance;
        State = ActionState.Move;
    }

    /// <summary>
    /// Stops walking, so the attack happens in place.
    /// </summary>
    public void Attack()
    {
        followTarget = null;
        State = ActionState.Idle;
    }

    private void Update()
    {
        if (State != ActionState.Move)
        {
            return;
        }

        // While following, the destination is the point short of the target by the distance.
        if (followTarget != null)
        {
            Vector3 toTarget = followTarget.position - transform.position;
            float gap = toTarget.magnitude - followDistance;
            destination = gap > 0 ? transform.position + toTarget * (gap / toTarget.magnitude) : transform.position;
        }

        transform.position = Vector3.MoveTowards(transform.position, destination, Speed * Time.deltaTime);
        if (followTarget == null && transform.position == destination)
        {
            State = ActionState.Idle;
        }
    }
}
