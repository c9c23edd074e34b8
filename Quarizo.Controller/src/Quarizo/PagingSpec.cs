/*
 * Carries a start record index and a maximum record count, with no validation. SparseList puts one
 * on its reader before each range read.
 */
using System;

namespace Quarizo
{
	public class PagingSpec
	{
		#region Public Properties

		private int startRecordIndex;
		public int StartRecordIndex
		{
			get { return startRecordIndex; }
			set { startRecordIndex = value; }
		}

		private int maxRecordsToReturn;
		public int MaxRecordsToReturn
		{
			get { return maxRecordsToReturn; }
			set { maxRecordsToReturn = value; }
		}

		#endregion

		#region Constructors

		public PagingSpec()
		{
		}

		public PagingSpec(int start, int max)
		{
			this.startRecordIndex = start;
			this.maxRecordsToReturn = max;
		}

		#endregion

		#region ToString

		public override string ToString()
		{
			// For start 40 and max 20 this gives "[40 +20]".
			return String.Format("[{0} +{1}]", startRecordIndex, maxRecordsToReturn);
		}

		#endregion
	}
}
