using UnityEngine;

/// <summary>
/// Holds only a list of animation clips set in the inspector; it has no behaviour of its own.
/// </summary>
public class MeteoritControll : MonoBehaviour
{



    public AnimationClip[] animators;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
