/*
 * Implements a three-step unlock handshake between a client and a server that share a 3×4 table of
 * primes. The client builds key A from randoms seeded by the clock. The server checks it by
 * rebuilding it from the randoms embedded in the key, then answers with its own A key, seeded by
 * element 10 of the client key. The client checks that answer and sends key B, seeded by element
 * 10 of the server key. Each side must use one instance throughout, because verification rebuilds
 * keys from the ones stored earlier.
 */
using System;

namespace BRASATEC.Application.Licensing
{
	public class UnlockModule
	{
		/// <summary>
		/// The seed is static, so it is shared by every UnlockModule instance. Seeding and then
		/// drawing a fixed number of values gives the same sequence each time.
		/// </summary>
		private static class CStyleRand
		{
			private static uint uiCurSeed = 1;

			public static void Seed(uint uiSeed) { uiCurSeed = uiSeed; }

			public static void Seed(int iSeed) { Seed((uint)iSeed); }

			public static int Rand()
			{
				// The uint arithmetic wraps modulo 2^32. From seed 1 this gives 2745024; shifted
				// right by 16 and masked, the result is 41. Results always fall in 0–32767.
				uiCurSeed = (uiCurSeed * 214013) + 2531011;
				return (((int)(uiCurSeed >> 16)) & 0x7FFF);
			}
		}
		private const int LOCKNUM = 4;

		/// <summary>
		/// Row 0 feeds client key A, row 1 server key A, and row 2 client key B. Both sides need
		/// identical rows from SetPrimes before any key is generated or verified.
		/// </summary>
		private int[,] aaiPrimes = new int[3, LOCKNUM]; // primes for the locks A (2 places), and B
		private int[] aiClientUnlockAKey = new int[12];
		private int[] aiServerUnlockAKey = new int[12];
		private int[] aiClientUnlockBKey = new int[12];

		public UnlockModule()
		{
			Init();
		}

		public void Init()
		{
			aaiPrimes.Initialize();
			aiClientUnlockAKey.Initialize();
			aiServerUnlockAKey.Initialize();
			aiClientUnlockBKey.Initialize();
		}

		public void SetPrimes( int[,] aaiPrimes )
		{
			for ( int i = 0; i < 3; i++ )
				for ( int j = 0; j < LOCKNUM; j++ )
					this.aaiPrimes[i, j] = aaiPrimes[i, j];
		}

		// Called by client to send unlock request to server
		public void GenerateClientUnlockAKey( ref int[] aiKey )
		{
			int[] aiClientRandoms = new int[LOCKNUM];
			// A seed of 0 makes GenerateRandoms take its seed from the clock, so the client
			// randoms differ on each call.
			GenerateRandoms( 0, ref aiClientRandoms );
			int[] aiTemp = new int[LOCKNUM];
			aiTemp[0] = aaiPrimes[0, 0];
			aiTemp[1] = aaiPrimes[0, 1];
			aiTemp[2] = aaiPrimes[0, 2];
			aiTemp[3] = aaiPrimes[0, 3];
			GenerateKey( aiTemp, aiClientRandoms, ref aiClientUnlockAKey );
			aiKey = new int[12];
			aiClientUnlockAKey.CopyTo( aiKey, 0 );
		}
		public bool VerifyClientUnlockAKey( int[] aiKey )
		{
			// The received key is stored even if the check fails, and GenerateServerUnlockAKey
			// later seeds from its element 10.
			aiKey.CopyTo( aiClientUnlockAKey, 0 );
			int[] aiClientRandoms = new int[LOCKNUM];
			// GenerateKey places randoms 0–3 at positions 2, 5, 8 and 11, so they can be recovered
			// here.
			aiClientRandoms[0] = aiClientUnlockAKey[2];
			aiClientRandoms[1] = aiClientUnlockAKey[5];
			aiClientRandoms[2] = aiClientUnlockAKey[8];
			aiClientRandoms[3] = aiClientUnlockAKey[11];
			int[] aiTemp = new int[LOCKNUM];
			aiTemp[0] = aaiPrimes[0, 0];
			aiTemp[1] = aaiPrimes[0, 1];
			aiTemp[2] = aaiPrimes[0, 2];
			aiTemp[3] = aaiPrimes[0, 3];
			int[] aiCheckKey = new int[12];
			GenerateKey( aiTemp, aiClientRandoms, ref aiCheckKey );
			// Check for all tuples equal
			for ( int i = 0; i < 12; i++ )
				if ( aiCheckKey[i] != aiClientUnlockAKey[i] )
					return false;
			return true;
		}

		// Called by server if client unlock request is valid
		public void GenerateServerUnlockAKey( ref int[] aiKey )
		{
			// Use client unlock value to seed server random numbers
			int[] aiServerRandoms = new int[LOCKNUM];
			GenerateRandoms( aiClientUnlockAKey[10], ref aiServerRandoms );
			int[] aiTemp = new int[LOCKNUM];
			aiTemp[0] = aaiPrimes[1, 0];
			aiTemp[1] = aaiPrimes[1, 1];
			aiTemp[2] = aaiPrimes[1, 2];
			aiTemp[3] = aaiPrimes[1, 3];
			GenerateKey( aiTemp, aiServerRandoms, ref aiServerUnlockAKey );
			aiKey = new int[12];
			aiServerUnlockAKey.CopyTo( aiKey, 0 );
		}
		public bool VerifyServerUnlockAKey( int[] aiKey )
		{
			aiKey.CopyTo( aiServerUnlockAKey, 0 );
			int[] aiServerRandoms = new int[LOCKNUM];
			// This relies on the client key stored by GenerateClientUnlockAKey on this same
			// instance.
			GenerateRandoms( aiClientUnlockAKey[10], ref aiServerRandoms );
			int[] aiTemp = new int[LOCKNUM];
			aiTemp[0] = aaiPrimes[1, 0];
			aiTemp[1] = aaiPrimes[1, 1];
			aiTemp[2] = aaiPrimes[1, 2];
			aiTemp[3] = aaiPrimes[1, 3];
			int[] aiCheckKey = new int[12];
			GenerateKey( aiTemp, aiServerRandoms, ref aiCheckKey );
			// Check for all tuples equal
			for ( int i = 0; i < 12; i++ )
				if ( aiCheckKey[i] != aiServerUnlockAKey[i] )
					return false;
			return true;
		}

		// Called by client after it receives the server unlock key
		public void GenerateClientUnlockBKey( ref int[] aiKey )
		{
			int[] aiServerRandoms = new int[LOCKNUM];
			// Element 10 of the server key was stored by VerifyServerUnlockAKey.
			GenerateRandoms( aiServerUnlockAKey[10], ref aiServerRandoms );
			int[] aiTemp = new int[LOCKNUM];
			aiTemp[0] = aaiPrimes[2, 0];
			aiTemp[1] = aaiPrimes[2, 1];
			aiTemp[2] = aaiPrimes[2, 2];
			aiTemp[3] = aaiPrimes[2, 3];
			GenerateKey( aiTemp, aiServerRandoms, ref aiClientUnlockBKey );
			aiKey = new int[12];
			aiClientUnlockBKey.CopyTo( aiKey, 0 );
		}
		public bool VerifyClientUnlockBKey( int[] aiKey )
		{
			aiKey.CopyTo( aiClientUnlockBKey, 0 );
			int[] aiServerRandoms = new int[LOCKNUM];
			// Element 10 of the server key was stored by GenerateServerUnlockAKey.
			GenerateRandoms( aiServerUnlockAKey[10], ref aiServerRandoms );
			int[] aiTemp = new int[LOCKNUM];
			aiTemp[0] = aaiPrimes[2, 0];
			aiTemp[1] = aaiPrimes[2, 1];
			aiTemp[2] = aaiPrimes[2, 2];
			aiTemp[3] = aaiPrimes[2, 3];
			int[] aiCheckKey = new int[12];
			GenerateKey( aiTemp, aiServerRandoms, ref aiCheckKey );
			// Check for all tuples equal
			for ( int i = 0; i < 12; i++ )
				if ( aiCheckKey[i] != aiClientUnlockBKey[i] )
					return false;
			return true;
		}

		private void GenerateRandoms( int iSeed, ref int[] aiRandoms )
		{
			if ( 0 == iSeed )
				iSeed = Convert.ToInt32( DateTime.Now.Ticks % int.MaxValue );
			CStyleRand.Seed( iSeed );
			// Ignore first 11 random values
			for ( int i = 0; i < 11; i++ )
				CStyleRand.Rand();
			// Throw in a couple of extras in case of difficulty reading start time
			aiRandoms[3] = CStyleRand.Rand();
			for ( int i = 0; i < 151; i++ )
				CStyleRand.Rand();
			aiRandoms[2] = CStyleRand.Rand();
			// Each later seed is built from values already drawn, so a nonzero seed always
			// reproduces the same four randoms.
			CStyleRand.Seed( aiRandoms[3] );
			for ( int i = 0; i < 19; i++ )
				CStyleRand.Rand();
			aiRandoms[1] = CStyleRand.Rand();
			CStyleRand.Seed( aiRandoms[3] + aiRandoms[2] + aiRandoms[1] + 17 );
			for ( int i = 0; i < 23; i++ )
				CStyleRand.Rand();
			// The following loop redraws random 0 until it differs from random 1. This keeps the
			// modulus divisor in GenerateKey nonzero.
			aiRandoms[0] = CStyleRand.Rand();
			// Randoms 0 and 1 must be unique
			while ( aiRandoms[0] == aiRandoms[1] )
				aiRandoms[0] = CStyleRand.Rand();
		}

		/// <summary>
		/// Primes go at positions 0, 3, 6 and 9, randoms at 2, 5, 8 and 11, and derived checks at
		/// 1, 4, 7 and 10.
		/// </summary>
		private void GenerateKey( int[] aiPrimes, int[] aiRandoms, ref int[] aiKey )
		{
			// Final values
			aiKey[0] = aiPrimes[0];
			int iTemp = 0;
			for ( int i = 0; i < LOCKNUM; i++ )
				iTemp += aiPrimes[LOCKNUM - i - 1] * aiRandoms[i];
			iTemp += 20323;
			aiKey[1] = Math.Abs( iTemp );
			aiKey[2] = aiRandoms[0];
			aiKey[3] = aiPrimes[1];
			iTemp = 0;
			for ( int i = 0; i < LOCKNUM; i++ )
				iTemp += aiPrimes[i];
			iTemp *= (aiRandoms[3] - aiRandoms[2]);
			iTemp += 23747;
			aiKey[4] = Math.Abs( iTemp );
			aiKey[5] = aiRandoms[1];
			aiKey[6] = aiPrimes[2];
			// iTemp is not reset here, so element 7 builds on the value behind element 4 before
			// Math.Abs is applied.
			for ( int i = 0; i < LOCKNUM; i++ )
				iTemp += aiRandoms[i];
			// When verifying a received key, equal randoms at positions 2 and 5 make this divisor
			// zero and throw DivideByZeroException.
			iTemp %= (aiRandoms[1] - aiRandoms[0]);
			iTemp *= aiPrimes[2];
			iTemp -= 19991;
			aiKey[7] = Math.Abs( iTemp );
			aiKey[8] = aiRandoms[2];
			aiKey[9] = aiPrimes[3];
			iTemp = 0;
			for ( int i = 0; i < LOCKNUM; i++ )
			{
				iTemp += aiRandoms[i];
				iTemp += aiPrimes[i];
			}
			iTemp = (iTemp + aiKey[1] + aiKey[7] + aiKey[4]) * 2053;
			// Element 10 later serves as a seed, and GenerateRandoms treats 0 as "use the clock".
			// Forcing a nonzero value keeps the other side able to reproduce it.
			if ( (long)iTemp == 0 )
				iTemp = 2053;
			aiKey[10] = Math.Abs( iTemp );
			aiKey[11] = aiRandoms[3];
		}
	}
}
