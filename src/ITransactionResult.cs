/// <summary>
/// Outcome of an economy transaction, with a name, description and success flag.
/// </summary>
public interface ITransactionResult
{
    string Name { get; }
    string Description { get; }

    IEconomyTransaction Transaction { get; }

    bool Successful { get; }
}
