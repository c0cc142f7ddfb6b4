namespace RENLAVO
{
    /// <summary>
    /// The callback types of IDDIAP.
    /// </summary>
    public interface IDDIAPCallback
    {
        /// <summary>
        /// An item the store reports as already bought.
        /// </summary>
        delegate void OnBought(string aItemID);

        /// <summary>
        /// aSuccess is true when at least one item was restored.
        /// </summary>
        delegate void OnRestore(bool aSuccess);

        delegate void OnBuy(string aItemID, bool aSuccess);
    }
}
