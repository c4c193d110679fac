namespace UnitRacer.Tests
{
    using UnitRacer.Grammar;
    using UnitRacer.Utils;

    /// <summary>
    ///   A delegate for HypothesisDecided event of a test.
    /// </summary>
    /// <param name="sender">An instance of ITest that fired the event.</param>
    /// <param name="hypothesis">The hypothesis that has been just tested.</param>
    /// <param name="notRejected">if set to<c>true</c> then the the hypothesis was not rejected.</param>
    public delegate void HypothesisDecidedEventHandler(ITest sender, Hypothesis hypothesis, bool notRejected);

    /// <summary>
    ///   A hypothesis returning a decision value.
    /// </summary>
    public interface ITest
    {
        #region Public Events

        /// <summary>
        ///   Occurs when a call to NotRejects completes.
        /// </summary>
        event EventHandler<ITest, HypothesisDecidedEventArgs> HypothesisDecided;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the significance level.
        /// </summary>
        /// <value>
        /// The significance level.
        /// </value>
        double SignificanceLevel { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        ///   Determined, whether the provided hypothesis can be rejected or not.
        /// </summary>
        /// <param name="hypothesis">
        ///   The hypothesis to test.
        /// </param>
        bool NotRejects(Hypothesis hypothesis);

        /// <summary>
        /// Determines whether the specified Hypothesis is supported.
        /// </summary>
        /// <param name="hypothesis">The hypothesis.</param>
        /// <returns>
        ///   <c>true</c> if the specified hypothesis is supported; otherwise, <c>false</c>.
        /// </returns>
        bool CanDecide(Hypothesis hypothesis);
        #endregion
    }
}
