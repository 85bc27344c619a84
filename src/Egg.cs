using data;
using UnityEngine;

/// <summary>
/// A dog still in its egg: it has no model, only its data.
/// </summary>
public class Egg : MonoBehaviour
{
    public BirdData dogData;
}
