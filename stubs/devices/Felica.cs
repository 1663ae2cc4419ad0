// Stand-in for the FeliCa SDK's .NET wrapper (felica_dll_wrapper_basic, HandleContainer,
// EnumrationRwErrorType), with only the members Cget_card_id calls. The SDK's structures and
// its FeliCa error enumeration are in timecard/src/CFelica.cs.
//
// The reader is always present. A card lies on it while the card file holds its IDm: 16 hex
// digits (spaces, hyphens and colons between them are ignored). No file, an empty file or
// anything else means no card: polling fails.
// The card file is the environment variable FELICA_CARD_FILE, or else card.txt beside the
// program (bin/card.txt).
//
// Cget_card_id passes the IDm buffer's address as an int, which is truncated on 64-bit, so
// the IDm is written through the pinned array itself (HandleContainer.gchCardIdm.Target).

using System;
using System.IO;
using System.Runtime.InteropServices;

enum EnumrationRwErrorType : uint
{
    RW_ERROR_NOT_OCCURRED = 0
}

/// <summary>Pinned buffers handed to the SDK for one call, freed after it.</summary>
public static class HandleContainer
{
    public static GCHandle gchSystemCode;
    public static GCHandle gchCardIdm;
    public static GCHandle gchCardPmm;
    public static GCHandle gchNumberOfCards;

    public static void FreeHandle()
    {
        if (gchSystemCode.IsAllocated) gchSystemCode.Free();
        if (gchCardIdm.IsAllocated) gchCardIdm.Free();
        if (gchCardPmm.IsAllocated) gchCardPmm.Free();
        if (gchNumberOfCards.IsAllocated) gchNumberOfCards.Free();
    }
}

class felica_dll_wrapper_basic
{
    EnumrationFeliCaErrorType lastError = EnumrationFeliCaErrorType.FELICA_ERROR_NOT_OCCURRED;

    /// <summary>FELICA_CARD_FILE, or card.txt beside the program.</summary>
    public static string CardFile
    {
        get
        {
            string f = Environment.GetEnvironmentVariable("FELICA_CARD_FILE");
            if (string.IsNullOrEmpty(f))
            {
                f = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "card.txt");
            }
            return f;
        }
    }

    bool Ok()
    {
        lastError = EnumrationFeliCaErrorType.FELICA_ERROR_NOT_OCCURRED;
        return true;
    }

    public bool InitializeLibrary() { return Ok(); }
    public bool OpenReaderWriterAuto() { return Ok(); }
    public bool CloseReaderWriter() { return Ok(); }
    public bool DisposeLibrary() { return Ok(); }

    public bool GetRetryCount(ref long count)
    {
        count = 0;
        return Ok();
    }

    public bool GetLastErrorTypes(ref EnumrationFeliCaErrorType felicaError, ref EnumrationRwErrorType rwError)
    {
        felicaError = lastError;
        rwError = EnumrationRwErrorType.RW_ERROR_NOT_OCCURRED;
        return true;
    }

    public bool PollingAndGetCardInformation(ref StructurePolling polling, ref byte numberOfCards, ref StructureCardInformation cardInformation)
    {
        byte[] idm = ReadCard();
        byte[] target = HandleContainer.gchCardIdm.IsAllocated ? HandleContainer.gchCardIdm.Target as byte[] : null;
        if (idm == null || target == null)
        {
            numberOfCards = 0;
            lastError = EnumrationFeliCaErrorType.FELICA_POLLING_ERROR;
            return false;
        }
        Array.Copy(idm, target, Math.Min(idm.Length, target.Length));
        numberOfCards = 1;
        return Ok();
    }

    /// <summary>The IDm of the card on the reader, or null when there is none.</summary>
    static byte[] ReadCard()
    {
        string text;
        try
        {
            text = File.ReadAllText(CardFile);
        }
        catch (Exception)
        {
            return null;
        }
        text = text.Replace(" ", "").Replace("-", "").Replace(":", "").Trim();
        if (text.Length != 16)
        {
            return null;
        }
        byte[] idm = new byte[8];
        for (int i = 0; i < 8; i++)
        {
            if (!byte.TryParse(text.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out idm[i]))
            {
                return null;
            }
        }
        return idm;
    }
}
