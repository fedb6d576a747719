// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.Notification;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICompanySendEmailProfile : IAggregateRoot, IRowVersion
    {
        bool Ccme { get; set; }
        string CctoEmail { get; set; }
        string FromName { get; set; }
        string ReplyToEmail { get; set; }
        ContentDelivery SendEmailOption { get; set; }
    }
}
