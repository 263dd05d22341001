using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// H14: rooms, equipment and patients are saved and come back in the next run.
/// </summary>
public class SaveTests : HospitalTest
{
	[Fact]
	public void ThePatientAndTheRoomsComeBackInTheNextRun()
	{
		AnimalData patient = FirstPatient();
		string name = patient.animalName;
		int age = patient.age;
		Session.Seconds(3f);

		Restart();
		StartPlaying();
		AnimalData back = Facility.GetAnimal(0);
		Assert.NotNull(back);
		Assert.Equal(name, back.animalName);
		Assert.Equal(age, back.age);
		Assert.Equal(Data.firstDisease, back.disease);
		Assert.Same(MainScene.Room(RoomType.reception), back.currentRoom);
		Assert.Equal(-1, back.GetSaveData().box);
		Assert.NotNull(back.icon);
		Assert.Equal(1, MainScene.Room(RoomType.box).level);
		Assert.Single(Facility.GetAllAnimals(false));
	}
}
