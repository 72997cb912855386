using System.Text;

namespace SolleTo.Infrastructure
{
    public static class SingletonManagerDebug
    {
        /// <summary>
        /// The state's comment and the registered services in the order added, permanent ones
        /// marked with '*'.
        /// </summary>
        public static string GetDebugInfo()
        {
            StringBuilder builder = new StringBuilder();
            int count = 0;
            foreach (object instance in SingletonManager.Instances)
            {
                builder.Append(count == 0 ? "" : ", ").Append(instance.GetType().Name);
                if (SingletonManager.IsPermanent(instance))
                {
                    builder.Append('*');
                }
                count++;
            }
            return string.Format("[SingletonManager] {0}: {1} services: {2}", SingletonManager.comment, count, builder);
        }
    }
}
