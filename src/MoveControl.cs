using UnityEngine;

/// <summary>
/// Walking base of the hero and the helper: while moveCharacter is set, ThisTransform walks toward
/// targetObject at speed units a second. Arrival is checked by the subclasses.
/// </summary>
public class MoveControl : GageControl
{
    protected float speed;
    protected Transform ThisTransform;
    protected Transform targetObject;

    [HideInInspector]
    public bool moveCharacter;

    protected virtual void Start()
    {
        ThisTransform = transform;
    }

    protected virtual void Update()
    {
        if (moveCharacter && targetObject != null)
        {
            // Only x and y follow the target; z keeps the character's own draw depth.
            Vector3 target = targetObject.position;
            target.z = ThisTransform.position.z;
            ThisTransform.position = Vector3.MoveTowards(ThisTransform.position, target, speed * Time.deltaTime);
        }
    }
}
