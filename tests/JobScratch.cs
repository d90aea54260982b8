using Xunit;
namespace Connect4Tests
{
	public class JobScratch : Harness
	{
		[Fact]
		public void Scratch()
		{
			Reboot();
			Run("show");
			System.IO.File.WriteAllText("/tmp/tj-scratch.txt", Log);
		}
	}
}
