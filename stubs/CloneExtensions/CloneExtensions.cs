// Stand-in for the cloning library CloneExtensions, which is not served. GetClone hands on to the
// deep clone of the DeepCloner package.
using Force.DeepCloner;

namespace CloneExtensions
{
    public static class GetCloneExtension
    {
        public static T GetClone<T>(this T source)
        {
            return source.DeepClone();
        }
    }
}
