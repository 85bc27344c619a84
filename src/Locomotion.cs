/// <summary>
/// The dog's Animator layers: the body layer carries walking, sitting and the actions' animations.
/// </summary>
public class Locomotion
{
    public int body_layer = 0;
}
