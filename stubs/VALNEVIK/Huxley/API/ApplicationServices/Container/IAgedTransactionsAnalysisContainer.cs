// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IAgedTransactionsAnalysisContainer : IObjectContainer
    {
        int CardId { get; }
        CardType CardType { get; }
        DateTime AsOf { get; }
        decimal Current { get; }
        decimal Days30 { get; }
        decimal Days60 { get; }
        decimal Days90Plus { get; }
        decimal Total { get; }
    }
}
