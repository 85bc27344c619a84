using manager;
using util;

/// <summary>
/// The breed is done (claimed or sped up): shows the pair and the child's tile and gene; spin turns the carousel.
/// </summary>
public class BreedCompleteDialog : Dialog
{
    public UILabel parentsLabel;
    public UILabel childLabel;
    private Nest nest;

    public void Show(Nest nest)
    {
        this.nest = nest;
        base.Show();
        parentsLabel.text = nest.firstDogData.name + " + " + nest.secondDogData.name;
        int tile = Util.GetRouletteTireIndexByPoints(QuestsBreedManager.GetInstance().CalculateBreedingPoint());
        int childGene = int.Parse(Util.GetChildGeneIdByParentsGenes(nest.firstDogData.geneId, nest.secondDogData.geneId));
        data.ConfigData config = DataManager.GetInstanse().userData.configData;
        childLabel.text = config.rouletteDataList[tile].name + ": " + config.geneIdNames[childGene];
    }

    // The spin button's onClick.
    public void Spin()
    {
        Hide();
        nest.SpeedUpBreed();
    }
}
