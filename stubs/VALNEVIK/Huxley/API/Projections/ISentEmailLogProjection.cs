// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.Notification;

namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// One e-mail of the sent e-mail log.
    /// </summary>
    public interface ISentEmailLogProjection
    {
        DateTime DeliverDate { get; }
        
        string Subject { get; }
        
        List<Recipient> Recipients { get; }
        
        EmailResourceType EmailType { get; }
        
        string EventIdentifier { get; }
        
        string ViewUrl { get; }
        
        List<EmailDeliveryInfo> DeliveryInfos { get; }
        
        Guid? Uid { get; }
    }
}
