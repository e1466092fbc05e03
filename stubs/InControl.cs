// Stand-in for the InControl input library, which cannot be had here.
namespace InControl
{
	public class InputDevice
	{
	}
}
