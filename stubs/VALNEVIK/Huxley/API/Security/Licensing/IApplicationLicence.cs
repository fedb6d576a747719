// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Security.Licensing
{
    public interface IApplicationLicence
    {
        int MaxConcurrentUsers { get; }

        Version ProductVersion { get; }
    }
}
