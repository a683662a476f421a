using System;
using System.IO;

internal partial class FileTransaction {

	private string tempFileName;
	private string fromFilename;
	private string toFilename;
	private bool inProgress;
	private bool completed;

	private enum TransactionType {Move,Copy,MoveReplace,CopyReplace};
	private TransactionType transactionType;

	public FileTransaction(string FromFilename, string ToFilename) {
		fromFilename = FromFilename;
		toFilename = ToFilename;
		inProgress = false;
		completed = false;
		}

	// When initiating a file move in a certain direction, wrap the trio of
	// methods StartTransaction to Complete() in a try block and
	// call RestoreTemporary() if an exception occurs.  This isn't friendly against
	// destination paths spanning more than one volume.

	public void Move() {
		StartTransaction(TransactionType.Move);
		// Move and Copy make no backup. Both throw if toFilename already exists, so an existing
		// destination needs the Replace variants.
		File.Move(fromFilename,toFilename);
		}

	public void Copy() {
		StartTransaction(TransactionType.Copy);
		File.Copy(fromFilename, toFilename);
        }

	public void MoveReplace() {
        // This appears to be a 3 state action that the caller must resolve
		// Fromstate is a definitive file and should always exist.
		// ToState is a definitive file and should be overwritable if necessary.
		// TempState is an empty filename that will be overwritten by SaveTemporary
		//        Once it exists again it must be resolved by calling Complete() or RestoreTemporary()
		// Only one final call to Complete must be made (after the whole transaction is successful)
		StartTransaction(TransactionType.MoveReplace);
		// File.Move and this two-argument File.Copy refuse an existing destination, so the current
		// file is moved aside first. It must exist, because moving a missing file throws.
		SaveTemporary();
		try {
			File.Move(fromFilename,toFilename);
			}
		catch (Exception) {
			// The backup goes back to toFilename so the destination ends up as before, and the
			// original exception is still thrown.
			RestoreTemporary();
			throw;
			}
        }

	public void CopyReplace() {
		StartTransaction(TransactionType.CopyReplace);
		SaveTemporary();
		try {
			File.Copy(fromFilename,toFilename);
			}
		catch (Exception) {
			RestoreTemporary();
			throw;
			}
	    }

	public void Complete() {
		// tempFileName is null after a plain Move or Copy, so the only effect then is resetting
		// the flags. Once the backup is deleted, RestoreTemporary can no longer recover.
		if (tempFileName != null) {
			File.Delete(tempFileName);
            }
        completed = true;
		inProgress = false;
	    }

	private void SaveTemporary() {
	//
	// Take a filename which is specified by toFilename and rename the file which exists
	// at this location by appending a numeric identifier to the filename extension.
	// The name of the backup file is generate so it'll never overwrite any other backup files. There's a small
	// risk that if the process fails then we'll be left with many thousands of backup files... incredibly unlikely unless
	// there a bug which manifests when there are more than x number of backup files.
	//
		string backupName = null;
		// The first unused number replaces the extension. For example, "IMG_1.jpg" becomes
		// "IMG_1.1", or "IMG_1.2" if "IMG_1.1" is taken.
		int i = 0;
		do {i = i + 1;
		   backupName = Path.ChangeExtension(toFilename,i.ToString());
		   } while (File.Exists(backupName));
		File.Move(toFilename,backupName);
		tempFileName = backupName;
	    }

	/// <summary>
	/// Only meaningful after SaveTemporary has set tempFileName.
	/// </summary>
	private void RestoreTemporary() {
	//
	// Restores the file referred to by tempFileName acording to the naming convention in
	// SaveTemporary
	//
		File.Move(tempFileName,toFilename);
	    }
	private void StartTransaction(TransactionType type) {
		// A transaction object carries one operation at a time, until Complete() ends it.
		if (inProgress) {
			InvalidTransaction("A file transaction is already in progress.");
			}
		transactionType = type;
		inProgress = true;
		completed = false;
	    }

	private void InvalidTransaction(string message) {
		// This method can be used to signal an irregularity that is serious enough
		// to throw an exception
		throw new ApplicationException(message);
	    }

}
