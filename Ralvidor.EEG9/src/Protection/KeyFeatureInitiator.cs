/*
 * Unlocks a feature assembly with a hardware key. It first proves the key by decrypting a fixed
 * question and matching the MD5 of the answer. It then decrypts an embedded resource with the same
 * algorithm and IV, checks the SHA-1 of the result against the expected hash, and loads it. The
 * constructor copies the caller's arrays, so later changes to them do not affect these checks.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Linq;

using System.Windows;
using System.Windows.Resources;
using System.IO;

namespace Ralvidor.EEG9.Protection
{
	internal class KeyFeatureInitiator
	{
		public KeyFeatureInitiator(	Uri codeUri,
									uint algnum,
		                          	byte[] iv,
		                          	byte[] ans,
		                          	byte[] assemblyCodeHash)
		{
			if(iv != null)
			{
				this.IV = new byte[iv.Length];
				iv.CopyTo(this.IV, 0);
			}
			if(ans != null)
			{
				this.TestAns = new byte[ans.Length];
				ans.CopyTo(this.TestAns, 0);
			}
			this.AssemblyCodeHash = new byte[assemblyCodeHash.Length];
			assemblyCodeHash.CopyTo(this.AssemblyCodeHash, 0);
			this.AlgNum = algnum;
			// Rebuilt as a relative URI from its original string; an absolute string throws here.
			this.CodeUri = new Uri(codeUri.OriginalString, UriKind.Relative);
		}
		
		byte[] AssemblyCodeHash = null;
		Assembly LoadedAssembly = null;
		const int QuestionLength = 16;
		
		uint AlgNum;
		byte[] IV;
		byte[] TestAns;
		Uri CodeUri;

		private static bool Check(HardwareKey key, uint alg_num, byte[] iv, byte[] test_ans)
		{
			// The question is always 16 zero bytes; its decrypted answer is hashed with MD5 and
			// compared with TestAns.
			byte[] question = new byte[KeyFeatureInitiator.QuestionLength];
			byte[] answer;
			
			if(!key.Decrypt(alg_num, question, iv, out answer))
				return false;
			
			if(answer == null || answer.Length == 0)
				return false;
			
			byte[] ans_MD5 = MD5.Create().ComputeHash(answer);

			if(ans_MD5 == null || ans_MD5.Length == 0)
				return false;
			
			return ans_MD5.SequenceEqual(test_ans);
		}
		
		public Assembly CheckAndLoad(HardwareKey key)
		{
			if(!KeyFeatureInitiator.Check(key, this.AlgNum, this.IV, this.TestAns))
				return null;
			
			byte[] code = GetAssemblyCode(key, this.AlgNum, this.IV, this.CodeUri);

			if(code == null)
				return null;
			
			byte[] hash = SHA1.Create().ComputeHash(code);
			
			if(!hash.SequenceEqual(this.AssemblyCodeHash))	
				return null;
			
			try
			{
				// The cached assembly is returned only after the key check, decryption and hash
				// check pass, so every call still needs a working key.
				if(this.LoadedAssembly != null)
				{
					return this.LoadedAssembly;
				}
			
				this.LoadedAssembly = Assembly.Load(code);
			
				return this.LoadedAssembly;
			}
			catch(Exception)
			{
			}
			
			return null;
		}
		
		private static byte[] GetAssemblyCode(HardwareKey key, 
		                                     uint alg_num, 
		                                     byte[] iv,
		                                     Uri code)
		{
			StreamResourceInfo code_stream = null;
			
			try
			{
				code_stream = System.Windows.Application.GetResourceStream(code);
				
				// Reads the whole resource in one Read call; any exception, including a missing
				// resource, ends in null.
				byte[] buffer = new byte[code_stream.Stream.Length];
				code_stream.Stream.Read(buffer, 0, buffer.Length);
				
				byte[] out_data;
				
				if(key.Decrypt(alg_num, buffer, iv, out out_data))
					return out_data;
			}
			catch(Exception)
			{
			}
			finally
			{
				if(code_stream != null && code_stream.Stream != null)
				{
					code_stream.Stream.Close();
				}
			}
			
			return null;
		}
	}
}
