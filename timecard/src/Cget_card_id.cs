/*
 * Reads a FeliCa card's IDm as a hex string through one static felica_dll_wrapper_basic shared by
 * every method. There are two ways to use it: get_card_id_init once, get_card_id for each read,
 * then get_card_id_end; or get_card_id_all, which opens, reads and closes in one call. Each method
 * returns 0 on success, or a step number from 1 to 5 showing where it stopped. The pinned buffers
 * go into HandleContainer's static handles, and every method calls HandleContainer.FreeHandle in
 * its finally. ErrorRoutine reads the last error types, then closes the reader and disposes the
 * library.
 */
using System;


	public class Cget_card_id
	{
		/// <summary>
		/// A single static instance, so a reader opened by get_card_id_init is the one get_card_id
		/// polls and get_card_id_end closes.
		/// </summary>
		private static felica_dll_wrapper_basic FeliCaDllWrapperBasicClass =  new felica_dll_wrapper_basic();

		public static int get_card_id_init()
		{
			try
			{
				if(!FeliCaDllWrapperBasicClass.InitializeLibrary())
				{
					// Returns 1 before any reader is opened; ErrorRoutine is not called on this
					// path.
					return 1;
				}
				if(!FeliCaDllWrapperBasicClass.OpenReaderWriterAuto())
				{
					// ErrorRoutine has already closed the reader and disposed the library, so the
					// caller must start again with get_card_id_init.
					ErrorRoutine();
					return 2;
				}
			}
			finally
			{
				HandleContainer.FreeHandle();
			}
			return 0;
		}
		public static bool getctr(ref Int64 ctr)
		{
			return(FeliCaDllWrapperBasicClass.GetRetryCount(ref ctr));
		}

		public static int get_card_id(ref string card_id)
		{
			// Cleared first, so every failure path hands back an empty string.
			card_id = "";
			try
			{
			StructurePolling polling = new StructurePolling();
			byte[] sc = {0xFF, 0xFF};
			// The arrays are pinned so the native side can use them through the addresses stored
			// in the structures; they stay pinned until FreeHandle in the finally.
			HandleContainer.gchSystemCode = System.Runtime.InteropServices.GCHandle.Alloc(sc, System.Runtime.InteropServices.GCHandleType.Pinned);
			polling.lngSystemCode =
			(HandleContainer.gchSystemCode.AddrOfPinnedObject()).ToInt32();

			polling.bytTimeSlot = 0;

			StructureCardInformation ci = new StructureCardInformation();
			byte[] cardIdm = new byte[8];
			byte[] cardPmm = new byte[8];
			HandleContainer.gchCardIdm = System.Runtime.InteropServices.GCHandle.Alloc(cardIdm, System.Runtime.InteropServices.GCHandleType.Pinned);
			ci.lngCardIdm = HandleContainer.gchCardIdm.AddrOfPinnedObject().ToInt32();
			HandleContainer.gchCardPmm = System.Runtime.InteropServices.GCHandle.Alloc(cardPmm, System.Runtime.InteropServices.GCHandleType.Pinned);
			ci.lngCardPmm = HandleContainer.gchCardPmm.AddrOfPinnedObject().ToInt32();
			byte[] numberOfCards = new byte[1];
			HandleContainer.gchNumberOfCards = System.Runtime.InteropServices.GCHandle.Alloc(numberOfCards, System.Runtime.InteropServices.GCHandleType.Pinned);
			// Returns 3 without closing anything, so the reader stays open for the next poll.
			if(!FeliCaDllWrapperBasicClass.PollingAndGetCardInformation(ref polling, ref numberOfCards[0], ref ci))
			{
				// カードなし等でポーリング失敗：リーダは開いたまま（get_card_id_end で閉じる）
				return 3;
			}
			// Each of the 8 bytes becomes two upper-case hex digits, so the ID is always 16
			// characters: 0x0A gives "0A" and 0x1F gives "1F".
			for(int i=0;i<8;i++){
				card_id = card_id + string.Format("{0:X}", cardIdm[i]).PadLeft(2, '0');
			}
			}
			finally
			{
				HandleContainer.FreeHandle();
			}
			return 0;
		}

		public static int get_card_id_end()
		{
			try
			{
				// Returns 4 or 5, and in both cases ErrorRoutine still tries both close and
				// dispose.
				if(!FeliCaDllWrapperBasicClass.CloseReaderWriter())
				{
					ErrorRoutine();
					return 4;
				}
				if(!FeliCaDllWrapperBasicClass.DisposeLibrary())
				{
					ErrorRoutine();
					return 5;
				}
			}
			finally
			{
				HandleContainer.FreeHandle();
			}
			return 0;
		}


		public static int get_card_id_all(ref string card_id)
		{
			card_id = "";
			try
			{
			if(!FeliCaDllWrapperBasicClass.InitializeLibrary())
			{
				return 1;
			}
			if(!FeliCaDllWrapperBasicClass.OpenReaderWriterAuto())
			{
				ErrorRoutine();
				return 2;
			}
			StructurePolling polling = new StructurePolling();
			byte[] sc = {0xFF, 0xFF};
			HandleContainer.gchSystemCode = System.Runtime.InteropServices.GCHandle.Alloc(sc, System.Runtime.InteropServices.GCHandleType.Pinned);
			polling.lngSystemCode =
			(HandleContainer.gchSystemCode.AddrOfPinnedObject()).ToInt32();

			polling.bytTimeSlot = 0;

			StructureCardInformation ci = new StructureCardInformation();
			byte[] cardIdm = new byte[8];
			byte[] cardPmm = new byte[8];
			HandleContainer.gchCardIdm = System.Runtime.InteropServices.GCHandle.Alloc(cardIdm, System.Runtime.InteropServices.GCHandleType.Pinned);
			ci.lngCardIdm = HandleContainer.gchCardIdm.AddrOfPinnedObject().ToInt32();
			HandleContainer.gchCardPmm = System.Runtime.InteropServices.GCHandle.Alloc(cardPmm, System.Runtime.InteropServices.GCHandleType.Pinned);
			ci.lngCardPmm = HandleContainer.gchCardPmm.AddrOfPinnedObject().ToInt32();
			byte[] numberOfCards = new byte[1];
			HandleContainer.gchNumberOfCards = System.Runtime.InteropServices.GCHandle.Alloc(numberOfCards, System.Runtime.InteropServices.GCHandleType.Pinned);
			if(!FeliCaDllWrapperBasicClass.PollingAndGetCardInformation(ref polling, ref numberOfCards[0], ref ci))
			{
				// Unlike get_card_id, a failed poll here ends the whole session, because this
				// method opened the reader itself.
				ErrorRoutine();
				return 3;
			}
			for(int i=0;i<8;i++){
				card_id = card_id + string.Format("{0:X}", cardIdm[i]).PadLeft(2, '0');
			}
			// Closed straight after a good read, so the reader is never left open after this call
			// returns 0.
			if(!FeliCaDllWrapperBasicClass.CloseReaderWriter())
			{
				ErrorRoutine();
				return 4;
			}
			if(!FeliCaDllWrapperBasicClass.DisposeLibrary())
			{
				ErrorRoutine();
				return 5;
			}
			}
			finally
			{
				HandleContainer.FreeHandle();
			}
			return 0;
		}


		public static void ErrorRoutine()
		{
			EnumrationFeliCaErrorType felicaErrorType = EnumrationFeliCaErrorType.FELICA_ERROR_NOT_OCCURRED;
			EnumrationRwErrorType rwErrorType = EnumrationRwErrorType.RW_ERROR_NOT_OCCURRED;

			// The error types are fetched before the close and dispose below. Neither result is
			// checked, so these calls run whatever step failed.
			FeliCaDllWrapperBasicClass.GetLastErrorTypes(ref felicaErrorType, ref rwErrorType);

			// リソースの解放
			FeliCaDllWrapperBasicClass.CloseReaderWriter();
			FeliCaDllWrapperBasicClass.DisposeLibrary();
		}
		public static void PrintVector(string strTitle, byte[] bytVector, int lngVectorLength)
		{
			for(int i =0;i < lngVectorLength-1;i++)
			{
			}
		}
	}
