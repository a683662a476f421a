using System;
using System.IO;
using System.Collections;
using Picnam;

public partial class PicnamDirectory {
	private DirectoryInfo directory;

	public PicnamDirectory(DirectoryInfo Directory) {
		directory = Directory;
		}

	public PicnamDirectory(string DirectoryName) {
		// Given the directory name as a string, create a new DirectoryInfo
		// instance.  This constructor is also necessary for getting around some
		// COM limitations.
		directory = new DirectoryInfo(DirectoryName);
		}

	public string Name {
		get {
			return directory.Name;
			}
		}

	public string FullName {
		get {
			return directory.FullName;
			}
		}

	/// <summary>
	/// Returns the first child in DirectoryCompare order. A directory with no children hands off to
	/// MoveUpDirectory.
	/// </summary>
	public DirectoryInfo NextDirectory() {

		// Given a specific directory object
		// increments to the next directory

		DirectoryInfo[] dirs = null;
		IComparer dircompare = null;
		DirectoryInfo result = null;

		dircompare = new DirectoryCompare();

		// GetDirectories gives no guaranteed order, so every step sorts with DirectoryCompare to
		// keep forward and backward walks consistent.
		dirs = directory.GetDirectories();
		if (dirs.Length > 0) {
			// Directories or child directories found
			Array.Sort(dirs,dircompare);
			result = dirs[0];
            }
		else {
			// Not directories found, increment parent to next sibling
			result = MoveUpDirectory(directory);
			// No need to sort array, only one member: result
			}

		return result;
		}

	public DirectoryInfo PrevDirectory() {
		DirectoryInfo[] dirs = null;
		IComparer dircompare = null;
		DirectoryInfo parent = null;
		DirectoryInfo result = null;

		dircompare = new DirectoryCompare();

		parent = directory.Parent;
		// The root has no parent, so stepping back from it returns null.
		if (parent != null) {
			//Not root
			//Get an array of items in the parent directory
			dirs = parent.GetDirectories();
			Array.Sort(dirs,dircompare);
			int dirPosition;
			// The search must use the same comparer as the sort above, or the position is
			// meaningless.
			dirPosition = Array.BinarySearch(dirs,directory,dircompare);
			// This is the reverse of the forward walk. Take siblings A and B, where A's last child
			// A2 has a child A2x. Stepping back from B gives A2x, and stepping back from A gives
			// the parent.
			if (dirPosition == 0) {
				// The current item is the first child of the parent directory
				// Select the parent folder
				result = parent;
                }
			else{
				// Start a search for the most deeply nested directory underneath
				// the previous sibling
				result = DescendPreviousDirectory(dirs[dirPosition-1]);
				}
			}
		else {
			// root directory:  can't go any further
			result = null;
            }

		return result;
		}

	/// <summary>
	/// Returns the next sibling in DirectoryCompare order; after the last sibling it moves up to the
	/// parent's next sibling, and so on. At the root it returns null.
	/// </summary>
	private DirectoryInfo MoveUpDirectory(DirectoryInfo diCurrent) {
		DirectoryInfo[] dirs = null;
		IComparer dircompare = null;
		DirectoryInfo parent = null;
		DirectoryInfo result = null;

		dircompare = new DirectoryCompare();

		parent = diCurrent.Parent;
		if (parent != null) {
			dirs = parent.GetDirectories();
			Array.Sort(dirs,dircompare);
			int dirPosition;
			dirPosition = Array.BinarySearch(dirs,diCurrent,dircompare);
			if (dirPosition < dirs.Length-1) {
				result = dirs[dirPosition+1];
				}
			else {
				// last child: continue with the parent's next sibling
				result = MoveUpDirectory(parent);
				}
			}
		else {
			// root directory:  can't go any further
			result = null;
			}

		return result;
		}

	private DirectoryInfo DescendPreviousDirectory(DirectoryInfo diCurrent) {

		DirectoryInfo[] dirs = null;
		IComparer dircompare = null;
		DirectoryInfo result = null;

		dircompare = new DirectoryCompare();
		dirs = diCurrent.GetDirectories();
		if (dirs.Length == 0) {
			//no children, so current can be selected as last in sequence
			result = diCurrent;
            }
		else {
			//has children, descend down the last-in-list sequence of children
			Array.Sort(dirs,dircompare);
			// The recursion goes as deep as the folder nesting.
			result = DescendPreviousDirectory(dirs[dirs.Length-1]);
			}

		return result;
		}
	}
