/*
 * Adds install and uninstall switches, true whenever the key is present, whatever its value or
 * case.
 */
namespace VALNEVIK.Huxley.VersionIndependent.Utilities.ServiceApplication
{
    public class Parameters : CommandLineApplication.Parameters
    {
        public Parameters(string[] args)
            : base(args)
        {
        }

        public bool Install { get { return ContainsKey("install"); } }
        public bool Uninstall { get { return ContainsKey("uninstall"); } }
    }
}
