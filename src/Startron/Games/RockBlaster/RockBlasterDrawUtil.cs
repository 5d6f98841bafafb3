/*
 * Draws a rock as 18 radial spokes, one every 20 degrees around the centre, and clips each
 * character to the given bounds.
 */
namespace Game.RockBlaster;

using global::System;

internal class RockBlasterDrawUtil
{
	public static void DrawRock(short frontColour, short backColour, int x, int y, int radius, char character, int angle, int topBound, int bottomBound, int leftBound, int rightBound)
	{
		var poleRadius = radius / 2;

		for (var t = 0; t < 360; t += 20)
		{
			var theta = t;
			var length = radius;

			// Spokes at multiples of 60 degrees are drawn at half length, which gives the outline
			// its jagged points.
			if (theta % (2 * 30) == 0)
			{
				length = poleRadius;
			}

			var trueAngle = theta + angle;

			for (var i = 1; i <= length; i++)
			{
				// The constant converts degrees to radians. The vertical offset is halved, so in
				// cells the shape is twice as wide as it is tall.
				var X = (int) (Math.Sin(trueAngle * 0.017453292519943295) * i);
				var Y = (int) (-Math.Cos(trueAngle * 0.017453292519943295) * i * 0.5);

				if (x + X >= leftBound && x + X < rightBound && y + Y >= topBound && y + Y < bottomBound)
				{
					Graphics2D.DrawCharacter(frontColour, backColour, character, x + X, y + Y);
				}
			}
		}

		if (x >= leftBound && x < rightBound && y >= topBound && y < bottomBound)
		{
			Graphics2D.DrawCharacter(frontColour, backColour, character, x, y);
		}
	}
}
