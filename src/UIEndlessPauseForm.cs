/// <summary>
/// The endless run's pause: as the arena's, Home goes to the UI scene.
/// </summary>
public class UIEndlessPauseForm : UIArenaPauseForm
{
}
