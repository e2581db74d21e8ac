/*
 * Debug-only checks that throw when a condition fails. Every method carries the Conditional DEBUG
 * attribute, so calls to it, argument expressions included, are dropped from builds compiled
 * without the DEBUG symbol. The exception type follows the kind of failure:
 * ArgumentOutOfRangeException for general, bit, equality and value checks,
 * IndexOutOfRangeException for index checks, ArgumentNullException for null checks, and
 * NotSupportedException for unreachable code.
 */
using System;
using System.Diagnostics;

namespace MisaRia.Games.Library
{

  public static class AssertHelper
  {

    [ Conditional( "DEBUG" ) ]
    public static void UnreachableCode()
    {

      throw new NotSupportedException( "Unreachable code." );

    }
    [ Conditional( "DEBUG" ) ]
    public static void Assert()
    {

      // Passing false makes this overload fail on every call in a DEBUG build.
      Assert( false );

    }

    [ Conditional( "DEBUG" ) ]
    public static void Assert( bool result )
    {

      if( !result )
      {

        throw new ArgumentOutOfRangeException( "Assertion failed." );

      }

    }

    [ Conditional( "DEBUG" ) ]
    public static void AssertAnyBitSet( int bits, int mask )
    {

      // Passes when at least one bit of mask is also set in bits; for example bits 6 with mask 4
      // passes, while bits 2 with mask 4 throws.
      if( ( bits & mask ) == 0 )
      {

        throw new ArgumentOutOfRangeException( string.Format( "One or more bits in {0} not set in mask {1}.", bits, mask ) );

      }

    }

    [ Conditional( "DEBUG" ) ]
    public static void AssertEquals<T>( T a, T b )
    {

      // object.Equals handles null on either side, so two nulls count as equal, and value types
      // are boxed before the comparison.
      if( !object.Equals( a, b ) )
      {

        throw new ArgumentOutOfRangeException( string.Format( "{0} and {1} are not equal.", a, b ) );

      }

    }

    [ Conditional( "DEBUG" ) ]
    public static void AssertIndexRange( int index, int exclusiveMax )
    {

      AssertIndexRange( index, 0, exclusiveMax );

    }

    [ Conditional( "DEBUG" ) ]
    public static void AssertIndexRange( int index, int inclusiveMin, int exclusiveMax )
    {

      if( index < inclusiveMin || index >= exclusiveMax )
      {

        // The message shows the last valid index, so index 5 against exclusiveMax 5 reports a
        // range of 0 to 4.
        throw new IndexOutOfRangeException( string.Format( "Index {0} is out of range, expecting between {1} and {2}.", index, inclusiveMin, exclusiveMax - 1 ) );

      }

    }

    [ Conditional( "DEBUG" ) ]
    public static void AssertNotNull<T>( T value, string valueName )
    {

      // For a non-nullable value type T this comparison is always false, so only references and
      // nullable values can fail it.
      if( value == null )
      {

        throw new ArgumentNullException( valueName );

      }

    }

    /// <summary>
    /// Asserts that the a value is between a given range of numbers (inclusive).
    /// </summary>
    /// <param name="value">The value being tested.</param>
    /// <param name="min">The minimum value allowed - inclusive.</param>
    /// <param name="max">The maximum value allowed - inclusive.</param>
    [ Conditional( "DEBUG" ) ]
    public static void AssertValueRange<T>( T value, T min, T max )
        where T : IComparable<T>
    {

      if( value.CompareTo( min ) < 0 || value.CompareTo( max ) > 0 )
      {

        throw new ArgumentOutOfRangeException( string.Format( "Value ({0}) should be between {1} and {2}.", value, min, max ) );

      }

    }

  }

}
