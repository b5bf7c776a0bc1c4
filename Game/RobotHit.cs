/// <summary>
/// The robot's fire button, which fires its guns as the car's does.
/// </summary>
public class RobotHit : fireButton {
}
