///
/// 数学関係 .
///
class MathConstants {
	///
	/// π の定数.
	///
	public const float	Pi		=  3.1415927f;
	///
	/// 2π の定数.
	///
	public const float	TwoPi	=  6.2831855f;
	///
	/// π/2 の定数.
	///
	public const float	HalfPi	=  1.5707964f;
	///
	/// π/3 の定数.
	///
	public const float	PiOver3	=  1.0471976f;
	///
	/// π/4 の定数.
	///
	public const float	QuarterPi	=  0.7853982f;
	///
	/// π/5 の定数.
	///
	public const float	PiOver5	=  0.62831855f;
	///
	/// π/6 の定数.
	///
	public const float	PiOver6	=  0.5235988f;
	///
	/// π/7 の定数.
	///
	public const float	PiOver7	=  0.44879895f;
	///
	/// π/8 の定数.
	///
	public const float	PiOver8	=  0.3926991f;
	///
	/// π/9 の定数.
	///
	public const float	PiOver9	=  0.34906587f;
	///
	/// π/10 の定数.
	///
	public const float	PiOver10	=  0.31415927f;
	///
	/// π/12 の定数.
	///
	public const float	PiOver12	=  0.2617994f;
	///
	/// π/16 の定数.
	///
	public const float	PiOver16	=  0.19634955f;
	///
	/// π/24 の定数.
	///
	public const float	PiOver24	=  0.1308997f;
	///
	/// π/32 の定数.
	///
	public const float	PiOver32	=  0.09817477f;
	///
	/// π/48 の定数.
	///
	public const float	PiOver48	=  0.06544985f;
	///
	/// π/64 の定数.
	///
	public const float	PiOver64	=  0.049087387f;
	///
	/// π/96 の定数.
	///
	public const float	PiOver96	=  0.032724924f;
	///
	/// π/128 の定数.
	///
	public const float	PiOver128	=  0.024543693f;
	///
	/// π/256 の定数.
	///
	public const float	PiOver256	=  0.012271847f;


	///
	/// 1/2 の定数.
	///
	public const float	Half		=  0.5f;
	///
	/// 1/3 の定数.
	///
	public const float	Third		=  0.33333334f;
	///
	/// 1/4 の定数.
	///
	public const float	Quarter		=  0.25f;
	///
	/// 1/5 の定数.
	///
	public const float	Fifth		=  0.2f;
	///
	/// 1/6 の定数.
	///
	public const float	Sixth		=  0.16666667f;
	///
	/// 1/7 の定数.
	///
	public const float	Seventh		=  0.14285715f;
	///
	/// 1/8 の定数.
	///
	public const float	Eighth		=  0.125f;
	///
	/// 1/9 の定数.
	///
	public const float	Ninth		=  0.11111111f;
	///
	/// 1/10 の定数.
	///
	public const float	Tenth		=  0.1f;
	///
	/// 1/12 の定数.
	///
	public const float	Twelfth		=  0.083333336f;
	///
	/// 1/14 の定数.
	///
	public const float	Fourteenth		=  0.071428575f;
	///
	/// 1/16 の定数.
	///
	public const float	Sixteenth		=  0.0625f;
	///
	/// 1/20 の定数.
	///
	public const float	Twentieth		=  0.05f;
	///
	/// 1/24 の定数.
	///
	public const float	TwentyFourth		=  0.041666668f;
	///
	/// 1/28 の定数.
	///
	public const float	TwentyEighth		=  0.035714287f;
	///
	/// 1/32 の定数.
	///
	public const float	ThirtySecond		=  0.03125f;
	///
	/// 1/40 の定数.
	///
	public const float	Fortieth		=  0.025f;
	///
	/// 1/48 の定数.
	///
	public const float	FortyEighth		=  0.020833334f;
	///
	/// 1/56 の定数.
	///
	public const float	FiftySixth		=  0.017857144f;
	///
	/// 1/64 の定数.
	///
	public const float	SixtyFourth		=  0.015625f;
	///
	/// 1/72 の定数.
	///
	public const float	SeventySecond		=  0.013888889f;
	///
	/// 1/80 の定数.
	///
	public const float	Eightieth		=  0.0125f;
	///
	/// 1/96 の定数.
	///
	public const float	NinetySixth		=  0.010416667f;
	///
	/// 1/128 の定数.
	///
	public const float	OneTwentyEighth		=  0.0078125f;
	///
	/// 1/192 の定数.
	///
	public const float	OneNinetySecond		=  0.0052083335f;
	///
	/// 1/256 の定数.
	///
	public const float	TwoFiftySixth		=  0.00390625f;
	///
	/// 1/384 の定数.
	///
	public const float	ThreeEightyFourth		=  0.0026041667f;
	///
	/// 1/512 の定数.
	///
	public const float	FiveTwelfth		=  0.001953125f;
	///
	/// 1/768 の定数.
	///
	public const float	SevenSixtyEighth		=  0.0013020834f;
	///
	/// 1/1024 の定数.
	///
	public const float	OneThousandTwentyFourth	=  0.0009765625f;
	///
	/// 1/2048 の定数.
	///
	public const float	TwoThousandFortyEighth	=  0.00048828125f;
	///
	/// 1/4096 の定数.
	///
	public const float	FourThousandNinetySixth	=  0.00024414062f;
}
