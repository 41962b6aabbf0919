/*
 * Runs Program.Main three times in one fresh temporary working directory, capturing console
 * output: a career race, then a quick race that must show the same money, then career level 9,
 * which must return 1 and print Refused.
 */
using System;
using System.IO;
using Xunit;

public class StartTests {
	[Fact]
	public void StartRunsARaceKeepsTheSavedGameAndRefusesALockedLevel(){
		TextWriter console = Console.Out;
		string folder = Directory.GetCurrentDirectory();
		StringWriter output = new StringWriter();
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		Console.SetOut(output);
		try{
			Assert.Equal(0, Program.Main(new string[]{"career", "1"}));
			int money = GameData.currentMoney;
			Assert.Contains("Result: ", output.ToString());
			Assert.Contains("lbMoney: " + money, output.ToString());
			// Cleared so the next checks see only the quick race's output.
			output.GetStringBuilder().Clear();
			Assert.Equal(0, Program.Main(new string[]{"quick", "3"}));
			Assert.Contains("txtMoney: " + money, output.ToString());
			Assert.Equal(1, Program.Main(new string[]{"career", "9"}));
			Assert.Contains("Refused", output.ToString());
		}finally{
			Console.SetOut(console);
			Directory.SetCurrentDirectory(folder);
		}
	}
}
