/*
 * Empty generic base class for services, with a type parameter.
 */
namespace Nova.SampleFrameWork.Common
{
    public abstract class AbstractService<T>
    {
    }
}
