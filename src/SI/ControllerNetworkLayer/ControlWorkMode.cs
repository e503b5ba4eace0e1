/*
 * Controller work modes, with no named values defined.
 */
namespace SI.ControllerNetworkLayer
{
    public enum ControlWorkMode
    {
    }
}
