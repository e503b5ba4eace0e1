/*
 * Operator for Mars connections, inheriting all of CXControllerOperate's behaviour unchanged.
 */
namespace ControllerParamOperate
{
    public class MarsControllerOperate : CXControllerOperate
    {
    }
}
