/*
 * A Mersenne Twister generator that counts the draws made through its lowercase next methods.
 */
using UnityEngine;

public class FSRandom : CenterSpace.Free.MersenneTwister
{
	public int randCount;
	
    public FSRandom() : base()
	{
		randCount = 0;
	}
	
	public FSRandom(int seed) : base(seed)
	{
		randCount = 0;
	}
	
	/// <summary>
	/// Seeds the generator and discards count values from Next(), restoring randCount.
	/// </summary>
	public FSRandom(int seed, int count) : base(seed)
	{
		for(int i = 0; i < count; ++i)
		{
			Next();
		}
		randCount = count;
	}
	
    public int next() 
	{
		randCount++;
		return Next();
	}
 
    public int next( int maxVal ) 
	{
		randCount++;
		return Next(maxVal);
	}
 
    public virtual int next( int minVal, int maxVal ) 
	{
		randCount++;
		return Next(minVal, maxVal);
	}
}
