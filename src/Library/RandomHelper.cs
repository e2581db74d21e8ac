using System;
namespace MisaRia.Games.Library {
  /// <summary>
  /// Provides standard functions for dealing with <see cref="Random"/> numbers.
  /// </summary>
  public static class RandomHelper {
    #region Fields
    /// <summary>
    /// One shared generator is kept, so repeated calls within the same tick do not reseed and
    /// repeat values.
    /// </summary>
    private static Random random;
    #endregion

    #region Constructor
    static RandomHelper() {
      random = new Random();
    }
    #endregion

    #region Methods
    /// <summary>
    /// Returns the next random integer value, in some range.
    /// </summary>
    /// <param name="minValue">The minimum value in the range.</param>
    /// <param name="maxValue">The maximum value in the range.</param>
    /// <returns>The next random number.</returns>
    public static Int32 Next(Int32 minValue, Int32 maxValue) {
      // The upper bound is exclusive, so Next(0, 5) gives 0 to 4.
      return random.Next(minValue, maxValue);
    }

    /// <summary>
    /// Gets a value that is <c>true</c> once every <em>n</em> times, determined
    /// randomly.
    /// </summary>
    /// <param name="n">The constant.</param>
    /// <returns><c>true</c> if "1-in-n", otherwise <c>false</c>.</returns>
    public static Boolean OneInN(Int32 n) {
      // Draws from 1 to n inclusive and tests one value, giving a 1 in n chance; n of 1 always
      // returns true.
      return random.Next(1, n + 1) == n;
    }
    #endregion
  }
}
