/// <summary>
/// An action that takes the dog over from whatever it was doing (DogAI.Interrupt).
/// </summary>
public class Interruption : GlobalAction
{
    public Interruption(DogAI dog, GameScene scene, string name, int layer) : base(dog, scene, name, layer)
    {
    }

    public override void StartAction()
    {
        isRunning = true;
    }
}
