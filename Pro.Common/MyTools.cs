using System;

namespace Pro.Common
{
    public static class MyTools
    {
        public static string NewGuid()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
