"""Job 2: one day's intake/output details, the page method that a summary row of the nurse-station slip posts to."""
import requests

from conftest import BASE, PAGE, cell_after, dmy, sql


def details(dssslno, ipno, insdate, outlet):
    answer = requests.post(BASE + PAGE + "/LoadIntakeOutputDetails",
                           json={"paramData": {"dssslno": dssslno, "ipno": ipno, "insdate": insdate, "outlet": outlet}})
    answer.raise_for_status()
    return answer.json()["d"]


def day_slnos(data):
    """SLNO of today's and of yesterday's rows."""
    return sql(f"SELECT SLNO FROM INTAKEOUTPUT WHERE IP_NO = '{data['ip']}' ORDER BY INDATE DESC").split()


def test_details_with_bladder_columns(data):
    html = details(day_slnos(data)[0], data["ip"], dmy(data["today"]), data["ward_bl"])
    assert "Intake Output Details on " + dmy(data["today"]) in html
    assert "colspan='10'" in html and "Glycine" in html and "Bladder Wash" in html and "Water" in html
    assert cell_after(html, "Total Intake Output Balance") == "330"
    assert cell_after(html, "Total Infusion/Transfusion") == "500"


def test_details_without_bladder_columns(data):
    html = details(day_slnos(data)[1], data["ip"], dmy(data["yday"]), data["ward"])
    assert "colspan='8'" in html and "Bladder Irrgn" not in html
    assert cell_after(html, "Total Intake Output Balance") == "300"
    assert cell_after(html, "Total Infusion/Transfusion") == "250"


def test_empty_day_answers_empty_table(data):
    html = details("0", data["ip_none"], dmy(data["today"]), data["ward"])
    assert html.strip() == "</table>"


def test_entry_of_an_unlisted_item_prints_without_its_name(data):
    slno = sql(f"SELECT SLNO FROM INTAKEOUTPUT WHERE IP_NO = '{data['ip_gone']}'").strip()
    html = details(slno, data["ip_gone"], dmy(data["today"]), data["ward"])
    assert cell_after(html, "Total Intake Output Balance") == "50"
