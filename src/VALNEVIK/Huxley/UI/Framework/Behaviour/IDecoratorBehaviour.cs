namespace VALNEVIK.Huxley.UI.Framework.Behaviour
{
    /// <summary>
    /// A named behaviour the decorators add to calls, such as recording service usage.
    /// </summary>
    public interface IDecoratorBehaviour
    {
        string Name { get; }
    }
}
