/*
 * Operator for Mx connections, inheriting all of CXControllerOperate's behaviour unchanged.
 */
namespace ControllerParamOperate
{
    public class MXControllerOperate : CXControllerOperate
    {
    }
}
