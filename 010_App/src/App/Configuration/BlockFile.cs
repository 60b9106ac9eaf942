using System;
using System.Collections;
using System.IO;


namespace App.Configuration
{
	/// <summary>
	/// File of data blocks addressed by id, with the block index stored at the end of the file.
	/// </summary>
	public class BlockFile
	{
		public delegate void FlushHandler( BlockFile iFile );
		public delegate void RebuildHandler( BlockFile iFile );

		#region Internal Block Classes
		protected const int Zero = 0;
		protected const int Magic = 0x45766141;
		protected const int EndMarker = -1;
		protected const int NullOffset = -1;
		
		protected class Block
		{
			public const int HeaderSize = 16;
			public int Offset;
			public int Id;
			public int DataLength;
			public int State;

			public Block()
			{
			}

			public Block( BinaryReader iBr )
			{
				Offset = iBr.ReadInt32();
				Id = iBr.ReadInt32();
				DataLength = iBr.ReadInt32();
				State = iBr.ReadInt32();
			}
			public void Write( BinaryWriter iBw )
			{
				iBw.Write( Offset );
				iBw.Write( Id );
				iBw.Write( DataLength );
				iBw.Write( State );
			}
			public int PhysLen
			{
				get
				{
					// Rounds the stored length up to a 16-byte boundary, e.g. DataLength 21 gives
					// 32 and 32 stays 32; DataLength already includes the 16-byte header.
					return (int) ((DataLength + 15) & 0xFFFFFFF0L);
				}
			}
		}		
		#endregion

		/// <summary>
		/// Writes an 8-byte header (magic, flags 0), then an end marker at offset 8, empty block
		/// and free-block tables (two zero counts), and the trailer: index offset 12 and the magic
		/// again. Any existing file at the path is replaced.
		/// </summary>
		public static void CreateFile( string iPath )
		{
			// File erzeugen und Kopf schreiben
			if ( File.Exists( iPath ) ) 
				File.Delete( iPath );
			FileStream fs = File.Create( iPath );
			BinaryWriter bw = new BinaryWriter( fs );
			bw.Write( Magic );
			bw.Write( 0 );
			bw.Write( -1 );
			bw.Write( 0 );
			bw.Write( 0 );
			// index offset
			bw.Write( 12 );
			// Store - Magic
			bw.Write( Magic );
			bw.Flush();
			fs.Close();
		}		

		/// <summary>
		/// Recovers the index by walking block headers from offset 8. The walk stops at the end
		/// marker, at a header whose Offset does not equal its own position, or on a read error.
		/// EndOffset ends up at the first position that is not a valid block.
		/// </summary>
		protected void Rebuild( Stream iFs )
		{
			App.Contacts2.Log.LogInfo("BlockFile.Rebuild");

			// Datei durchsuchen und Blocktabellen aufbauen
			int fp = 8;							// current File position
			int len = (int) iFs.Length;			// file Length
			// For files under 1000 bytes step is 0 and only the start and final progress are
			// reported.
			int step = len / 1000;				// report 1000 progress steps
			int laststep = 0;					// last progress reported

			BinaryReader br = new BinaryReader( iFs );
			
			// clear all block lists and obtain them from file information
			FreeBlocks = new SortedList();
			BlocksById = new SortedList();

			// Datei analysieren
			Block head;
			BinaryWriter bw;
			OnRebuildProgress( laststep );
			while ( fp< len )
			{
				if ( step>0 && fp/step>laststep )
					OnRebuildProgress( laststep=fp/step );

				EndOffset = fp;
				iFs.Position = fp;
				try
				{
					// read Block Entry
					head = new Block( br );
			
					if ( head.Offset == -1 )	// missing Info?
						break;		
					if ( head.Offset != fp )
						break;

					// Any non-zero State counts as free; FreeBlock writes -1.
					if ( head.State != 0 )
					{
						// free block
						FreeBlocks.Add(head.Offset,head);
					}
					else
					{
						// used block
						try
						{
							// If an id occurs twice, the Add throws and the later block is
							// silently left out of both lists.
							BlocksById.Add(head.Id,head);
							if( App.Contacts2.Log.IsDebug ) App.Contacts2.Log.LogDebug("BlockFile.Rebuild Added {0}.",head.Id);
						}
						catch
						{
						}
					}

					// PhysLen includes the header, so this lands on the next block header.
					fp += head.PhysLen;
					EndOffset = fp;
				}
				catch ( IOException )
				{
					break;
				}
			}

			if ( iFs.CanWrite )
			{
				// Store usedEnd
				iFs.Position = EndOffset;
				bw = new BinaryWriter( iFs );
				// Puts the end marker after the last valid block and forces a fresh index to be
				// written behind it.
				bw.Write(-1);

				IsDirty = true;
				Flush();
			}

			OnRebuildProgress(1000);
			OnRebuilt();

			App.Contacts2.Log.LogInfo("BlockFile.Rebuilded");
		}

		protected virtual void OnRebuildProgress( int iProgress )
		{
		}

		protected virtual void OnRebuilt()
		{
			if( RebuildAction != null )
				RebuildAction( this );
		}

		protected virtual void OnFlush()
		{
			if( FlushAction != null )
				FlushAction( this );
		}

		protected FileStream FileStream;
		protected SortedList BlocksById;
		protected SortedList FreeBlocks;
		protected bool IsDirty;
		protected int EndOffset;
		protected string FilePath;
		protected FileAccess FileAccessMode;
		protected FileShare FileShareMode;

		/// <summary>Konstruktor</summary>
		public BlockFile()
		{
			FreeBlocks = new SortedList();
			BlocksById = new SortedList();
		}

		protected struct Header
		{
			public int Magic;
			public int Flags;
			public const int Size = 8;
		}

		public void Open( string iPath, FileAccess iAccess, FileShare iShare )
		{
			if ( FileStream != null )
				throw new IOException();

			FilePath = iPath;
			FileAccessMode = iAccess;
			FileShareMode = iShare;

			// File vorhanden? Handle eröffnen
			FileStream fs = File.Open( iPath, FileMode.Open, iAccess, iShare );

			int len = (int) fs.Length;	// File-Länge
			BinaryReader br = new BinaryReader( fs );
			Header h;

			// Header lesen und interpretieren
			h.Magic = br.ReadInt32();
			h.Flags = br.ReadInt32();

			// Only flags 0 or less are accepted; a wrong magic closes the handle before throwing.
			if ( h.Magic != Magic || h.Flags > 0 )
			{
				fs.Close();
				throw new App.Connectivity.InvalidFileFormatException();
			}

			// Index lesen
			fs.Position = len - 8;

			Trailer bls;
			bls = new Trailer();
			bls.IndexOffset = br.ReadInt32();
			bls.Marker = br.ReadInt32();
			// Without the trailing magic the index at the end cannot be trusted, so it is rebuilt
			// from the block headers.
			if ( bls.Marker != Magic )
			{
				FileStream = fs;
				Rebuild( fs );
			}
			else
			{
				// Index aufbauen
				try
				{
					// Read BlockList
					fs.Position = bls.IndexOffset;
					int bc = br.ReadInt32();			// File Blockcount

					BlocksById = new SortedList(bc);
					for ( int i=0; i< bc; i++)
					{
						Block ib = new Block( br );
						BlocksById.Add(ib.Id,ib);
					}
					
					// Read free blocks
					bc = br.ReadInt32();				// free block count
					FreeBlocks = new SortedList(bc);
					for ( int i=0; i<bc; i++)
					{
						Block ib = new Block( br );
						FreeBlocks.Add(ib.Offset,ib);
					}
					IsDirty = false;
					// set start of freespace
					EndOffset = bls.IndexOffset - 4;
				}
				catch( System.Exception )
				{
					FileStream = fs;
					Rebuild( fs );
				}
			}

			// store fileStream
			FileStream = fs;
		}

		public void Open( string iPath, FileAccess iAccess )
		{
			Open( iPath, iAccess, FileShare.Read );
		}

		public void OpenReadWrite( string iPath )
		{
			Open( iPath, FileAccess.ReadWrite, FileShare.Read );
		}

		/// <summary>
		/// Writes any pending index before closing; the in-memory tables are emptied afterwards, so
		/// Contains and ReadBlock find nothing until the file is reopened.
		/// </summary>
		public void Close()
		{
			if ( FileStream != null )
			{
				Flush();

				FileStream.Close();
				FileStream = null;
				// Dateiinformationen nicht mehr verfügbar
				BlocksById.Clear();
				FreeBlocks.Clear();
			}
		}

			/// <summary>
			/// Number Datablocks in BlockFile
			/// </summary>
		public int BlockCount
		{
			get { return BlocksById.Count; }
		}

		public bool IsOpen
		{
			get { return FileStream != null; }
		}

		/// <summary>
		/// Test Block
		/// </summary>
		/// <param name="iId"></param>
		/// <returns></returns>
		public bool Contains(int iId)
		{
			return BlocksById.ContainsKey(iId);
		}

		/// <summary>
		/// Query DataBlockLenth 
		/// </summary>
		/// <param name="iId">Id des Datenblocks</param>
		/// <returns>Nutzlänge des Datenblocks in Bytes</returns>
		public int GetDataLength(int iId)
		{
			// SortedList returns null for an absent key, so an unknown id gives -1 here.
			Block bi = (Block) BlocksById[iId];
			if ( bi == null ) return -1;
			return bi.DataLength-16;
		}

		/// <summary>
		/// Search unique BlockId
		/// </summary>
		/// <value></value>
		public int UniqueId
		{
			get 
			{
				// The fixed seed gives the same sequence on every call, so repeated calls return
				// the same id until that id is written. Ids below 1000 are never returned.
				Random r=new Random(5);
				int id = r.Next( );
				
				while ( id<1000 || Contains(id) ) 
					id = r.Next( );
				return id;
			}
		}
		
		/// <summary>
		/// Liste der belegten Id's
		/// </summary>
		/// <value></value>
		public ICollection Ids
		{
			get
			{
				return BlocksById.Keys;
			}
		}

		/// <summary>
		/// Read Data Block 
		/// </summary>
		/// <param name="iId">Id des Datenblocks</param>
		/// <returns>Datenblock (ohne Protokollinformation)</returns>
		public byte[] ReadBlock(int iId)
		{
			// Query file Info
			Block info = (Block) BlocksById[iId];
			// Returns null for an unknown id. The payload follows the 16-byte header, and its
			// length is DataLength minus that header.
			if ( info == null ) return null;
			// read Contents of data block

			FileStream.Position = info.Offset + 16;
			BinaryReader br = new BinaryReader( FileStream );
			// extract Data Information
			return br.ReadBytes( info.DataLength - Block.HeaderSize );
		}

		/// <summary>
		/// Discards all blocks by writing a new empty file with the same path and open modes. It
		/// does nothing when the file is not open.
		/// </summary>
		public void Recreate()
		{
			if(FileStream != null)
			{
				Close();
				CreateFile(FilePath);
				Open( FilePath, FileAccessMode, FileShareMode);
			}
		}

		public string GetFilePath()
		{
			return FilePath;
		}

		/// <summary>
		/// Write diry Block Information back if necessary. 
		/// </summary>
		public void Flush()
		{
			// Layout written at EndOffset+4: used count, used headers, free count, free headers,
			// the index offset, then the magic. SetLength cuts off whatever followed the old
			// index.
			if ( IsDirty && FileStream != null && FileStream.CanWrite )
			{
				OnFlush();

				// Blocktabellen schreiben und File-Länge justieren
				BinaryWriter bw = new BinaryWriter(FileStream);

				// Write Blocklist at the end of the file
				FileStream.Position = EndOffset + 4;

				int i;
				// BlockTabelle
				int c = BlocksById.Count;
				bw.Write( c );
				Block[] hb = new Block[c];
				BlocksById.Values.CopyTo(hb,0);
				for ( i=0;i<c;i++)
					hb[i].Write( bw );
				
				// free block table
				c = FreeBlocks.Count;
				bw.Write( c );
				for ( i=0;i<c;i++)
					((Block) FreeBlocks.GetByIndex(i)).Write( bw );

				// Speicherdaten ablegen
				bw.Write( EndOffset + 4 );
				bw.Write( Magic );
				FileStream.SetLength( FileStream.Position );

				FileStream.Flush();
				IsDirty = false;
			}
		}

		/// <summary>
		/// Datei wird entsprechend gespeicherter Belegung gekürzt
		/// </summary>
		public void Truncate()
		{
			if ( !IsDirty && FileStream != null && FileStream.CanWrite )
			{
				// file verkürzen
				FileStream.SetLength( EndOffset + 4 );
				FileStream.Flush();
				IsDirty = true;
			}
		}

		protected void WriteBlockHeader( Block iBlock )
		{
			FileStream.Position = iBlock.Offset;
			iBlock.Write( new BinaryWriter(FileStream) );
		}

		/// <summary>
		/// The block becomes free with its full physical length. It is merged with an adjacent
		/// lower free block and then with an adjacent upper one, so neighbouring free ranges never
		/// stay split. For example, free blocks at 100 (len 32) and 164 (len 48), freeing 132 (len
		/// 32), give one free block at 100 with length 112.
		/// </summary>
		protected void FreeBlock( Block iBlock )
		{
			// block to be marked as free
			iBlock.DataLength = iBlock.PhysLen;
			iBlock.State = -1;
			BlocksById.Remove(iBlock.Id);

			// space added to free list 
			FreeBlocks.Add(iBlock.Offset,iBlock);
			int idx = FreeBlocks.IndexOfKey(iBlock.Offset);
			// Has lower neighbours?
			if ( idx>0 )
			{
				Block mf = (Block) FreeBlocks.GetByIndex(idx-1);

				if (mf.Offset+mf.DataLength==iBlock.Offset)
				{
					// zusamenfügen
					mf.DataLength+=iBlock.DataLength;
					FreeBlocks.RemoveAt(idx);
					// From here on the merged lower block stands in for the freed one, so the
					// upper merge and the header write apply to it.
					iBlock = mf;
					idx--;
				}
			}
			// Has higher neighbours?
			if ( idx+1<FreeBlocks.Count )
			{
				Block mt = (Block) FreeBlocks.GetByIndex(idx+1);
				if (iBlock.Offset+iBlock.DataLength==mt.Offset)
				{
					// zusamenfügen
					iBlock.DataLength+=mt.DataLength;
					FreeBlocks.RemoveAt(idx+1);
				}
			}
			// Only the surviving header is rewritten. A header absorbed into a neighbour stays on
			// disk but lies inside that block's range, so a rebuild steps over it.
			WriteBlockHeader( iBlock );
		}

		public void Delete(int iId)
		{
			if (FileStream==null || !FileStream.CanWrite ) throw new IOException();
			// Query file Info
			Block info = (Block) BlocksById[iId];
			if ( info != null )
			{
				FreeBlock( info );
				Truncate();
			}
		}


		/// <summary>
		/// The mask also clears the sign bit, e.g. 17 gives 32, 32 stays 32 and 0 stays 0. Lengths
		/// near int.MaxValue overflow.
		/// </summary>
		protected static int AlignLength(int iLen) 
		{
			return (iLen+15) & 0x7FFFFFF0;
		}

		/// <summary>
		/// The update order is: reuse the block in place if its aligned size is unchanged;
		/// otherwise free it, then take an exact-fit free block, then the smallest free block that
		/// leaves at least a header's worth of remainder, and only then append at EndOffset.
		/// </summary>
		public void WriteBlock(int iId, byte[]	iData )
		{
			if (FileStream==null || !FileStream.CanWrite ) throw new IOException();
			BinaryWriter bw = new BinaryWriter( FileStream );
			int iLen = iData.GetLength(0);	//Länge der Nutzdaten

			// Bereich Query Block
			Block dataInfo = (Block) BlocksById[iId];
			if ( dataInfo != null )
			{
				if ( dataInfo.PhysLen == AlignLength(iLen)+Block.HeaderSize)
				{
					// Length anpassen. Header neu schreiben
					if ( dataInfo.DataLength == iLen+Block.HeaderSize )
					{
						// gleiche Länge: nur Inhalt neu schreiben
						FileStream.Position = dataInfo.Offset+16;
						bw.Write( iData );
						return;
					}
					dataInfo.DataLength = iLen+Block.HeaderSize;
					FileStream.Position = dataInfo.Offset;
					dataInfo.Write( bw );
					bw.Write( iData );
					Truncate();
					return;
				}
				// passt nicht: Bereich freigeben
				FreeBlock( dataInfo );
			}

			// search the best fitting free segment
			int bestFragmentSize = Int32.MaxValue;
			Block freeBlock = null;
			int i;

			for ( i = 0; i<FreeBlocks.Count; i++ )
			{
				dataInfo = (Block) FreeBlocks.GetByIndex(i);
				if ( dataInfo.PhysLen == AlignLength(iLen)+Block.HeaderSize )
				{
					// exact fit
					bestFragmentSize = 0;
					freeBlock = dataInfo;
					break;
				}
				else 
				{
					// A split is allowed only if the remainder can hold at least a 16-byte header.
					// For a 20-byte payload (48 bytes needed), a free block of 64 leaves 16 and
					// qualifies; one of 56 does not.
					if ( dataInfo.DataLength >= AlignLength(iLen)+Block.HeaderSize*2 
						 && dataInfo.DataLength-(AlignLength(iLen)+Block.HeaderSize) < bestFragmentSize )
					{
						bestFragmentSize = dataInfo.DataLength-(AlignLength(iLen)+Block.HeaderSize);
						freeBlock = dataInfo;
					}
				}
			}

			// Place new Block
			Block info = new Block();

			info.Id = iId;
			info.DataLength = iLen+Block.HeaderSize;
			info.State = 0;

			if ( freeBlock == null ) 
			{	// auf Dateiende neuen Dateibereich anlegen
				info.Offset = EndOffset;
				EndOffset += AlignLength(iLen) + Block.HeaderSize;
			}
			else 
			{
				if ( bestFragmentSize != 0 ) 
				{
					// Block belegen
					freeBlock.DataLength -= (AlignLength(iLen) + Block.HeaderSize);
					// The new block is cut from the top of the free block, so the free block keeps
					// its offset and its key in FreeBlocks.
					info.Offset = freeBlock.Offset+freeBlock.DataLength;
					// neue Segmentgröße eintragen
					WriteBlockHeader( freeBlock );
				}
				else 
				{
					// exact fit: only remove from the free list
					info.Offset = freeBlock.Offset;
					FreeBlocks.Remove(freeBlock.Offset);
				}
			}

			BlocksById.Add(info.Id,info);
			// Belegbereich schreiben
			FileStream.Position = info.Offset;
			info.Write( bw );
			bw.Write( iData );

			// Setze Ende-Kennung im letzten Block
			if ( freeBlock == null ) bw.Write( -1 );

			Truncate();
		}

		#region Properties

		#region Public Delegates
		/// <summary>
		/// register delegate - synchronous notification mechanism
		/// </summary>
		public FlushHandler TheFlushDlgt
		{
			get	{ return FlushAction; }
			set	{ FlushAction = value;}
		}
		/// <summary>
		/// register delegate - synchronous notification mechanism
		/// </summary>
		public RebuildHandler TheRebuildDlgt
		{
			get	{ return RebuildAction; }
			set	{ RebuildAction = value;}
		}
		#endregion
		#endregion

		#region Private fields
		protected FlushHandler FlushAction;
		protected RebuildHandler RebuildAction;
		protected struct Trailer
		{
			public int IndexOffset;
			public int Marker;
			public const int Size = 8;
		}
		#endregion
	}
}
