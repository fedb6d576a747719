// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IUser : IAggregateRoot
    {
        bool IsInRole(int role);
        bool IsInRole(VALNEVIK.Huxley.API.Enums.SystemRoleId role);
        bool IsActive { get; set; }
        bool IsReadOnly { get; }
        System.Security.Principal.IPrincipal Principal { get; }
        string UserName { get; set; }
        DateTime? UserSince { get; }
    }
}
