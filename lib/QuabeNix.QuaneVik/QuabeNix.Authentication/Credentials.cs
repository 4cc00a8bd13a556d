using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using QuabeNix.Data;
using QuabeNix.QuaneVik;

namespace QuabeNix.Authentication
{
	/// <summary>
	/// A user's credentials that deployments run with. The password is kept in the database encrypted (AES-GCM) with a key kept
	/// in a file beside the database.
	/// </summary>
	public sealed class Credentials
	{
		/// <summary>The saved credentials, each password encrypted.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(2, "Credentials", "CredentialsId INTEGER PRIMARY KEY AUTOINCREMENT, UserName TEXT NOT NULL, Password TEXT NOT NULL, IsDefault INTEGER NOT NULL");

		[NotNull]
		static readonly NotifyPublisher<CredentialsId> _updated = new NotifyPublisher<CredentialsId>();

		/// <summary>Holds the user's name and password.</summary>
		public Credentials([NotNull] string userName, [NotNull] string password)
		{
			UserName = userName;
			Password = password;
		}

		/// <summary>Published with the id of credentials that were saved.</summary>
		[NotNull]
		public static NotifySubscriber<CredentialsId> Updated => _updated.Subscriber;

		/// <summary>The id; null until saved.</summary>
		[CanBeNull]
		public CredentialsId Id { get; internal set; }

		/// <summary>The user's name, e.g. DOMAIN\User.</summary>
		[NotNull]
		public string UserName { get; set; }

		/// <summary>The user's password.</summary>
		[NotNull]
		public string Password { get; set; }

		/// <summary>Whether these are the credentials used when a deployment names none.</summary>
		public bool IsDefault { get; set; }

		/// <summary>
		/// The key lives beside the database file, so each database file has its own key.
		/// </summary>
		[NotNull]
		static string KeyFileName => Path.Combine(DatabaseManager.Current.FileName.TryGetDirectoryName(), "Credentials.key");

		/// <summary>Reads the saved credentials of the user, or returns null.</summary>
		[CanBeNull]
		public static Credentials Open([CanBeNull] string userName)
		{
			// NOCASE in SQLite folds only ASCII letters.
			return Load("WHERE UserName = @p0 COLLATE NOCASE", userName.AsString()).FirstOrDefault();
		}

		/// <summary>Reads the default credentials; when none are saved, those of the user running the program, without password.</summary>
		[NotNull]
		public static Credentials OpenDefault()
		{
			// The default row sorts first. Without one, the oldest saved row is returned.
			return Load("ORDER BY IsDefault DESC, CredentialsId").FirstOrDefault()
				?? new Credentials(Environment.UserDomainName + @"\" + Environment.UserName, string.Empty);
		}

		/// <summary>Reads every saved credentials.</summary>
		[NotNull]
		internal static List<Credentials> LoadAll()
		{
			return Load("ORDER BY UserName");
		}

		/// <summary>Saves the credentials, the first saved becoming the default, and publishes <see cref="Updated"/>.</summary>
		internal void Save()
		{
			var database = DatabaseManager.Current;
			database.InTransaction(() =>
			{
				// This row becomes the default when no other row is. Its own id is excluded, so
				// re-saving the only default keeps it. While Id is null, "IS NOT NULL" checks
				// every row.
				IsDefault |= database.Query("SELECT 1 FROM Credentials WHERE IsDefault = 1 AND CredentialsId IS NOT @p0", reader => true, Id).IsEmpty();
				if (IsDefault)
				{
					// Every flag is cleared before the write, so at most one row stays default.
					database.Execute("UPDATE Credentials SET IsDefault = 0");
				}
				// Each save uses a fresh nonce, so the stored text changes even when the password
				// doesn't.
				var password = Encrypt(Password);
				if (Id == null)
				{
					Id = database.Insert("INSERT INTO Credentials (UserName, Password, IsDefault) VALUES (@p0, @p1, @p2)", UserName, password, IsDefault).AsRowId<CredentialsId>();
				}
				else
				{
					database.Execute("UPDATE Credentials SET UserName = @p0, Password = @p1, IsDefault = @p2 WHERE CredentialsId = @p3", UserName, password, IsDefault, Id);
				}
			});
			// Published only after the transaction has committed.
			_updated.Publish(Assert.NotNull(Id));
		}

		/// <summary>Deletes the saved credentials.</summary>
		internal void Delete()
		{
			DatabaseManager.Current.Execute("DELETE FROM Credentials WHERE CredentialsId = @p0", Id);
		}

		[NotNull]
		static List<Credentials> Load([NotNull] string where, [NotNull] params object[] values)
		{
			// Every password is decrypted as it is read, so one row that fails to decrypt makes
			// the whole read throw.
			return DatabaseManager.Current.Query("SELECT CredentialsId, UserName, Password, IsDefault FROM Credentials " + where, reader => new Credentials(reader.GetText(1), Decrypt(reader.GetText(2)))
			{
				Id = reader.GetRowId<CredentialsId>(0),
				IsDefault = reader.GetBoolean(3)
			}, values);
		}

		[NotNull]
		static byte[] ReadKey()
		{
			if (!File.Exists(KeyFileName))
			{
				// On first use a random 32-byte (AES-256) key is written. If this file is replaced
				// or lost, every saved password fails to decrypt.
				File.WriteAllBytes(KeyFileName, RandomNumberGenerator.GetBytes(32));
			}
			return File.ReadAllBytes(KeyFileName);
		}

		/// <summary>Returns the text encrypted: nonce, tag and cipher text, as Base64.</summary>
		[NotNull]
		static string Encrypt([NotNull] string text)
		{
			var plain = Encoding.UTF8.GetBytes(text);
			// The nonce is 12 bytes and the tag 16. A 5-byte password gives 12 + 16 + 5 = 33 bytes
			// before Base64.
			var nonce = RandomNumberGenerator.GetBytes(AesGcm.NonceByteSizes.MaxSize);
			var tag = new byte[AesGcm.TagByteSizes.MaxSize];
			var cipher = new byte[plain.Length];
			using (var aes = new AesGcm(ReadKey(), tag.Length))
			{
				aes.Encrypt(nonce, plain, cipher, tag);
			}
			return Convert.ToBase64String(nonce.Concat(tag).Concat(cipher).ToArray());
		}

		[NotNull]
		static string Decrypt([NotNull] string text)
		{
			var data = Convert.FromBase64String(text);
			var nonceSize = AesGcm.NonceByteSizes.MaxSize;
			var tagSize = AesGcm.TagByteSizes.MaxSize;
			// The cipher text is whatever follows the first 28 bytes.
			var plain = new byte[data.Length - nonceSize - tagSize];
			using (var aes = new AesGcm(ReadKey(), tagSize))
			{
				// The arguments are nonce, cipher text, tag and plain text, read from the layout
				// Encrypt wrote. A mismatched tag (wrong key or altered data) throws.
				aes.Decrypt(data.AsSpan(0, nonceSize), data.AsSpan(nonceSize + tagSize), data.AsSpan(nonceSize, tagSize), plain);
			}
			return Encoding.UTF8.GetString(plain);
		}
	}
}
