/*
 * Holds compile-time string constants naming the application for other code to reference.
 */
namespace NetUpgrade
{
    public class Consts
    {
        public const string ApplicationId = "";
        public const string ApplicationName = "";

    }
}
