// Stands in for the iTween tweening plugin: ShakePosition only.
using UnityEngine;

public class iTween : MonoBehaviour
{
    static readonly System.Random random = new();
    Vector3 origin, amount;
    float timeLeft;

    // A new shake of an object that is still shaking goes on from where that shake began.
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        var shake = target.GetComponent<iTween>();
        if (!shake)
        {
            shake = target.AddComponent<iTween>();
            shake.origin = target.transform.localPosition;
        }
        shake.amount = amount;
        shake.timeLeft = time;
    }

    public virtual void Update()
    {
        timeLeft -= Time.deltaTime;
        if (timeLeft > 0)
            transform.localPosition = origin + new Vector3(Offset(amount.x), Offset(amount.y), Offset(amount.z));
        else
        {
            transform.localPosition = origin;
            Destroy(this);
        }
    }

    static float Offset(float range) => range * (float)(random.NextDouble() * 2 - 1);
}
