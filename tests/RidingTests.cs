/*
 * Rides the halls' gate challenges through the running example. It covers the overview's locks and
 * energy marks, the energy needed to start, and results saved and scored as stars and a medal. It
 * also checks driving by gears and arrow keys, camera switching, the freeride hall, wrong-gate and
 * jump penalties, how best and last results are kept, and which challenge unlocks.
 */
using UnityEngine;
using Xunit;

public class RidingTests : Play
{
    [Fact]
    public void HallGreetsThenListsItsChallengesLockedAndEnergyBadges()
    {
        NewGame();
        HorseManager.GetHorse().energy = 5;
        Assert.Contains("Welcome to the riding hall!", Run("click house_ridinghall\nwait 100\nlook"));
        string overview = Run("click ContinueButton\nwait 30\nlook");
        Assert.Contains("popup: ChallengeOverview", overview);
        Assert.Contains("button ChallengeSlot(Clone): normal\n  text Number: 1", overview);
        Assert.Contains("button ChallengeSlot(Clone): disabled\n  text Number: 2", overview);
        Assert.Contains("button ChallengeSlot(Clone): normal\n  text Number: 3", overview);
        // With 5 energy the two open slots show EnergyBad and none show EnergyGood.
        Assert.Equal(2, Count(overview, "mark EnergyBad"));
        Assert.DoesNotContain("EnergyGood", overview);
    }

    [Fact]
    public void TooLittleEnergyGivesANoticeAndEnoughStartsTheRide()
    {
        NewGame();
        EnterHall("house_ridinghall", 9);
        // 9 energy is refused with a notice, and no riding horse is created.
        Assert.Contains("text NotifyText: Your horse has too little energy", Run("click ChallengeSlot(Clone)\nwait 5\nlook"));
        Assert.Null(Find<RidingHorse>());
        Assert.Contains("popup: ChallengeOverview", Run("click ContinueButton\nwait 30\nlook"));
        // 10 energy is enough, and the ride spends all of it, leaving 0.
        HorseManager.GetHorse().energy = 10;
        Run("click ChallengeSlot(Clone)\nwait 2");
        Assert.NotNull(Find<RidingHorse>());
        Assert.Equal(0, HorseManager.GetHorse().energy);
    }

    [Fact]
    public void RidingAChallengeShowsAndSavesItsResult()
    {
        NewGame();
        EnterHall();
        // The lap clock is already running two frames after the start.
        Assert.Contains("text TimeText: 0:00.03", Run("click ChallengeSlot(Clone)\nwait 2\nlook"));
        Assert.Equal("gate1", Find<GateChallenge>().GetCurrentGate().name);
        string results = Run("click gear3\nwait 350\nlook");
        Assert.Contains("popup: ChallengeResults", results);
        Assert.Contains("text InfoText: Tip:", results);
        SaveData saved = Saved();
        RidingChallengeInfo info = saved.GetChallengeInfo(0);
        Assert.InRange(info.last.laptime, 4, 6);
        Assert.Equal(info.last.laptime, info.best.laptime);
        Assert.Contains("text LastTime: 0:0" + info.last.laptime.ToString("0.00"), results);
        // 30 matches three stars at XP_PER_STAR 10.
        Assert.Equal(30, saved.GetXp());
        Assert.True(saved.IsChallengeUnlocked(RidingHall.GetChallenge(1)));
        // The ride costs 10 of the 100 energy.
        Assert.Equal(90, saved.horses[0].energy);
        // The stars and medal show only after their animation, hence the wait.
        string stars = Run("wait 250\nlook");
        // No wrong gates gives Max(1, 3 - 0) = 3 stars, and a lap within the target time adds the
        // medal.
        Assert.Contains("mark star1\n  mark star2\n  mark star3", stars);
        Assert.Contains("mark Medal", stars);
        string overview = Run("click BackButton\nwait 30\nlook");
        Assert.Contains("popup: ChallengeOverview", overview);
        // Challenge 1 is unlocked now, so no slot stays disabled.
        Assert.Equal(0, Count(overview, "ChallengeSlot(Clone): disabled"));
        Assert.Equal(1, Count(overview, "mark LastPlayed"));
    }

    [Fact]
    public void GearsAndArrowKeysDriveAndCloseEndsTheRide()
    {
        NewGame();
        EnterHall();
        Run("click ChallengeSlot(Clone)\nwait 2\nclick gear4\nwait 30");
        RidingHorse horse = Find<RidingHorse>();
        // Gear 4 is the gallop.
        Assert.Equal(WalkType.Gallop, horse.runMode.walkType);
        Vector3 before = horse.transform.position;
        Run("key LeftArrow 30");
        // Holding the left arrow for 30 frames turns the yaw into the 180–355 range and moves the
        // horse toward negative x.
        Assert.InRange(horse.transform.eulerAngles.y, 180, 355);
        Assert.True(horse.transform.position.x < before.x);
        Assert.Contains("popup: ChallengeOverview", Run("click ShittyHackCloseButton\nwait 30\nlook"));
        Assert.Null(Find<RidingHorse>());
    }

    [Fact]
    public void CameraButtonCyclesTheCamerasAndTheSecondShowsTheRider()
    {
        NewGame();
        EnterHall();
        Run("click ChallengeSlot(Clone)\nwait 2");
        GameObject rider = Find<RidingHorse>().GetComponentInChildren<HorsePrefab>().hideObjects[0];
        string first = Camera.main.name;
        // The rider's parts are active only while cam_rider is the main camera.
        Assert.Equal(first == "cam_rider", rider.activeSelf);
        Run("click CameraButton\nwait 1");
        Assert.NotEqual(first, Camera.main.name);
        Assert.Equal(Camera.main.name == "cam_rider", rider.activeSelf);
        Run("click CameraButton\nwait 1");
        // Two presses come back to the first camera.
        Assert.Equal(first, Camera.main.name);
    }

    [Fact]
    public void RideSelectionLoadsTheFreerideHallWithItsChallenges()
    {
        NewGame();
        Run("click house_rideselection\nwait 30");
        string hall = Run("click FreerideIcon\nwait 100\nlook");
        Assert.Contains("level: _lvl_freeride", hall);
        Assert.Contains("Welcome! Ride freely", hall);
        Assert.Contains("music fade out", log.ToString());
        Assert.Equal(1, Count(Run("click ContinueButton\nwait 10\nlook"), "ChallengeSlot(Clone)"));
        // The freeride overview's single slot carries challenge index 3.
        Assert.Equal(3, Find<ChallengeOverviewPopup>().GetComponentInChildren<EventListener>().userData.intData);
        Assert.Contains("level: _lvl_rideselection", Run("click BackToFarmButton\nwait 60\nlook"));
    }

    [Fact]
    public void GatePassedAtAWrongGaitOrAngleCountsWrong()
    {
        NewGame();
        EnterHall();
        // Riding at gear 2 passes a gate at the wrong gait, which still advances to gate2 but adds
        // the +5 penalty.
        string wrongGait = Ride(1, 2, 330);
        Assert.Contains("text GateMessage: Wrong gait!", wrongGait);
        Assert.Contains("text PenaltyText: +5", wrongGait);
        Assert.Equal("gate2", Find<GateChallenge>().GetCurrentGate().name);
        Run("click ShittyHackCloseButton\nwait 30\nclick ChallengeSlot(Clone)\nwait 2");
        RidingHorse horse = Find<RidingHorse>();
        // Placed at z 14 facing yaw 180, the horse meets a gate at an angle the gate rejects.
        horse.transform.position = new Vector3(0, 0, 14);
        horse.SetRotation(Quaternion.Euler(0, 180, 0));
        string wrongAngle = Run("click gear3\nwait 90\nlook");
        Assert.Contains("GATE: angle is wrong", log.ToString());
        Assert.Contains("text PenaltyText: +5", wrongAngle);
    }

    [Fact]
    public void JumpGateWantsAJumpLandingInItsZone()
    {
        NewGame();
        // Unlocking challenge 1 makes slot 2 rideable.
        Data.UnlockChallenge(1);
        EnterHall();
        string noJump = Ride(2, 3, 400);
        Assert.Contains("passed without jumping", log.ToString());
        Assert.Contains("text GateMessage: You have to jump here!", noJump);
        Assert.Contains("popup: ChallengeResults", noJump);
        string stars = Run("wait 250\nlook");
        // One wrong gate gives Max(1, 3 - 1) = 2 stars, and HasMedal needs 3, so there is no
        // medal.
        Assert.Contains("mark star2", stars);
        Assert.DoesNotContain("star3", stars);
        Assert.DoesNotContain("Medal", stars);
        Run("click BackButton\nwait 30");
        // After 140 frames no penalty has been given yet, and a jump now lands outside the zone
        // and adds +5.
        string early = Ride(2, 3, 140);
        Assert.Contains("text PenaltyText: \n", early);
        Assert.Contains("text PenaltyText: +5", Run("click JumpButton\nwait 80\nlook"));
        Assert.Contains("LANDING WRONG!", log.ToString());
    }

    [Fact]
    public void BestKeepsTheBetterResultAndLastTheNewest()
    {
        NewGame();
        EnterHall();
        RidingChallengeInfo info = Data.GetChallengeInfo(0);
        // A 3 second best beats the 4–6 second ride, so best stays while last takes the new lap.
        info.best = new RidingResult { laptime = 3 };
        Ride(1);
        Assert.Equal(3, info.best.laptime);
        Assert.InRange(info.last.laptime, 4, 6);
        // A 2 second best with one wrong gate has only 2 stars, so the clean ride replaces it, and
        // best becomes the same object as last.
        info.best = new RidingResult { laptime = 2, numWrongGates = 1 };
        Run("click BackButton\nwait 30");
        Ride(1);
        Assert.Same(info.last, info.best);
    }

    [Fact]
    public void OnlyTheNextChallengeOfTheSameGroupUnlocks()
    {
        NewGame();
        GateChallenge locked = RidingHall.GetChallenge(1);
        Assert.True(Data.IsChallengeUnlocked(RidingHall.GetChallenge(0)));
        Assert.False(Data.IsChallengeUnlocked(locked));
        // UnlockChallenge(0) leaves challenge 1 locked.
        Data.UnlockChallenge(0);
        Assert.False(Data.IsChallengeUnlocked(locked));
        EnterHall("house_outdoor");
        // Riding the outdoor hall's challenge unlocks only within that hall's group, leaving one
        // true entry.
        Assert.Contains("popup: ChallengeResults", Ride(1));
        Assert.Equal(new[] { true }, Data.unlockedChallenges);
    }
}
